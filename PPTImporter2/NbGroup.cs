using Aspose.Slides;
using galnolin.NBDocumentWrapper;
using System.Linq;

namespace PPTImporter2
{
    class NbGroup : INbAnnotationCreator
    {
        #region Properties
        // The Aspose shape.
        public IGroupShape GroupShape
        {
            get;
            private set;
        }
        #endregion

        #region Construction
        // Construct the annotation creator from the shape wrapper.
        public NbGroup(NbShapeWrapper shape) : base(shape)
        {
            // The cast yields null when the wrapped shape is not a group. Create then returns
            // false and the creator is marked invalid.
            GroupShape = Shape as IGroupShape;
            Valid = Create();
        }
        #endregion

        public override bool PrepareShapeForFallbackBackground()
        {
            return true;
        }

        #region Methods
        /// <summary>
        /// Create the annotation.
        /// </summary>
        /// <returns>Return true if the annotation was created and false otherwise.</returns>
        private bool Create()
        {
            if (GroupShape == null)
                return false;

            // Create the group in NB.
            var group = NbShape.Slide.Page.AddGroup(NbShape.Id);
            SetDefaultProperties(group);

            // Add all group shapes to the NBP page.
            foreach (IShape shape in GroupShape.Shapes)
                NbShape.Slide.Create(shape, NbShape.LockShape);

            return true;
        }
        #endregion

    }
}
