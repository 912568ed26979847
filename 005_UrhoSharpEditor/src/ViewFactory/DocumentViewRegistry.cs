/*
 * Chooses the view factory for a document context, first by its type and then by its file
 * extension.
 */
namespace UrhoSharpEditor.ViewFactory
{
    using System;
    using System.IO;
    using Model;
    using ViewModel;

    public class DocumentViewRegistry : IDocumentViewRegistry
    {
        private readonly Lazy<AssetsViewModel> _assetsViewModel;
        private readonly ProjectDocument _projectDocument;

        public DocumentViewRegistry(ProjectDocument projectDocument, Lazy<AssetsViewModel> assetsViewModel)
        {
            _projectDocument = projectDocument;
            _assetsViewModel = assetsViewModel;
        }


        /// <summary>
        /// Assets and ProjectOverview win regardless of FileName. Otherwise the extension is
        /// lower-cased, so "Hero.MDL" picks the model view. A null file name, a name without an
        /// extension or any other extension returns null, and callers then add no page. The Lazy
        /// defers building the assets view model until the first Assets document is resolved.
        /// </summary>
        public IViewFactory ResolveFactory(DocumentContext context)
        {
            switch (context.Type)
            {
                case DocumentType.Assets:
                    return new AssetsViewFactory(_assetsViewModel.Value);
                case DocumentType.ProjectOverview:
                    return new ProjectOverviewFactory(_projectDocument);
                default:
                    if (context.FileName == null)
                    {
                        return null;
                    }

                    switch (Path.GetExtension(context.FileName).ToLower())
                    {
                        case ".ttf":
                            return new FontViewFactory(context, _projectDocument);
                        case ".cs":
                            return new CodeViewFactory(context, _projectDocument);
                        case ".xml":
                            return new XmlViewFactory(context, _projectDocument);
                        case ".mdl":
                            return new ModelViewFactory(context, _projectDocument);
                    }

                    return null;
            }
        }
    }
}
