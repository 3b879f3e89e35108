/*
 * Declares an internal mark view model that has only an empty constructor, holds no state and
 * exposes no behaviour.
 */
namespace Zenmezo.ViewModels.Marks
{
   using DevExpress.Xpf.Core;
   using GalaSoft.MvvmLight;
   using GalaSoft.MvvmLight.Command;
   using Zenmezo.DataAccess.Entities;
   using Zenmezo.DataAccess.Repositories;
   using Zenmezo.Messages;
   using Zenmezo.Properties;
   using System.Windows;

   internal class MarkViewModel
   {
      public MarkViewModel()
      {

      }

   }
}
