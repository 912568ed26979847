using System.Windows.Controls;

namespace UrhoSharpEditor.View
{
    /// <summary>
    /// Interaction logic for ProjectOverview.xaml: the project window's commands, the scene preview and the script
    /// compiler's output.
    /// </summary>
    public partial class ProjectOverview : UserControl
    {
        public ProjectOverview()
        {
            InitializeComponent();
        }
    }
}
