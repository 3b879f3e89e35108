#pragma warning disable CS1591

namespace Zenmezo.Views {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    
    
    /// <summary>
    /// NewNoteRowControl
    /// </summary>
    public partial class NewNoteRowControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        internal Zenmezo.Views.NewNoteRowControl RootRow;
        
        internal System.Windows.Media.Animation.Storyboard RevealStoryboard;
        
        internal System.Windows.Controls.Grid LayoutGrid;
        
        internal System.Windows.Controls.ColumnDefinition FirstColumn;
        
        internal System.Windows.Controls.ColumnDefinition SecondColumn;
        
        internal DevExpress.Xpf.Editors.DateEdit DateEditor;
        
        internal DevExpress.Xpf.Editors.TextEdit NoteTextEdit;
        
        internal System.Windows.Controls.ComboBox PrimaryComboBox;
        
        internal DevExpress.Xpf.Editors.ComboBoxEdit FirstComboEdit;
        
        internal DevExpress.Xpf.Editors.ComboBoxEdit SecondComboEdit;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Zenmezo;component/view/newnoterowcontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\View\NewNoteRowControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.RootRow = ((Zenmezo.Views.NewNoteRowControl)(target));
            
            #line 7 "..\..\View\NewNoteRowControl.xaml"
            this.RootRow.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.NewNoteRowControl_IsVisibleChanged);
            
            #line default
            #line hidden
            return;
            case 2:
            this.RevealStoryboard = ((System.Windows.Media.Animation.Storyboard)(target));
            return;
            case 3:
            this.LayoutGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.FirstColumn = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 5:
            this.SecondColumn = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 6:
            this.DateEditor = ((DevExpress.Xpf.Editors.DateEdit)(target));
            return;
            case 7:
            this.NoteTextEdit = ((DevExpress.Xpf.Editors.TextEdit)(target));
            return;
            case 8:
            this.PrimaryComboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 9:
            this.FirstComboEdit = ((DevExpress.Xpf.Editors.ComboBoxEdit)(target));
            return;
            case 10:
            this.SecondComboEdit = ((DevExpress.Xpf.Editors.ComboBoxEdit)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
