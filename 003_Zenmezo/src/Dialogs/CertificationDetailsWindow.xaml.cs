using DevExpress.Xpf.Core;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Certification mark of one pupil and subject; everything it shows comes from
    /// CertificationDetailsWindowViewModel, which closes it on save or cancel.
    /// </summary>
    public partial class CertificationDetailsWindow : DXWindow
    {
        public CertificationDetailsWindow()
        {
            InitializeComponent();
        }
    }
}
