/*
 * Creates the project overview page as a new ProjectOverview on each call, with no data context
 * set here.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System.Windows.Controls;
    using Model;
    using View;

    public class ProjectOverviewFactory : IViewFactory
    {
        private readonly ProjectDocument _projectDocument;
        public ProjectOverviewFactory(ProjectDocument projectDocument)
        {
            _projectDocument = projectDocument;
        }
        public Control CreateView()
        {
            return new ProjectOverview
            {

            };
        }
    }
}
