// Stand-in for DevExpress.Mvvm.ViewModelBase (DevExpress MVVM framework): a BindableBase for view models.
namespace DevExpress.Mvvm
{
    public abstract class ViewModelBase : BindableBase
    {
    }
}
