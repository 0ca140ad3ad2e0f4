using Aspose.Slides;
using Aspose.Slides.SmartArt;
using galnolin.NBDocumentWrapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PPTImporter2
{
    class NbSmartArt : INbAnnotationCreator
    {
        #region Properties
        // The Aspose smart art shape.
        public ISmartArt ArtShape
        {
            get;
            private set;
        }
        // The converted NB shapes.
        private List<NbShapeWrapper> Shapes { get; set; } = new List<NbShapeWrapper>();
        #endregion

        #region Construction
        // Construct the annotation creator from the shape wrapper.
        public NbSmartArt(NbShapeWrapper shape) : base(shape)
        {
            ArtShape = Shape as ISmartArt;
            Valid = Create();
        }
        #endregion

        public override bool PrepareShapeForFallbackBackground()
        {
            // Always removes index 0, because each removal shifts the remaining nodes down. The
            // loop ends with no nodes, so only the frame and fill are left to render.
            while (ArtShape.Nodes.Count > 0)
                ArtShape.Nodes.RemoveNode(0);
            return true;
        }

        #region Methods
        /// <summary>
        /// Create the annotation.
        /// </summary>
        /// <returns>Return true if the annotation was created and false otherwise.</returns>
        private bool Create()
        {
            // ArtShape is null when the wrapped shape is not smart art; Valid then stays false and
            // nothing is added to the page.
            if (ArtShape == null)
                return false;

            // Convert all nodes.
            foreach (ISmartArtNode node in ArtShape.Nodes)
                Shapes.AddRange(CreateNode(node));

            CreateFrame();

            // Grouping
            var group = NbShape.Slide.Page.AddGroup(NbShape.Id);
            SetDefaultProperties(group);

            // Set the group
            foreach(NbShapeWrapper shape in Shapes)
            {
                // Only creators that produced an annotation join the group; those whose Annotation
                // is null are skipped.
                foreach(INbAnnotationCreator creator in shape.Annotations)
                {
                    if(creator.Annotation != null)
                    {
                        creator.Annotation.Grouped = true;
                        creator.Annotation.GroupId = NbShape.Id;
                    }
                }
            }

            return true;
        }

        private void CreateFrame()
        {
            NeedsFallbackBackground = NbShape.HasFill();
        }

        /// <summary>
        /// Depth first: a node's own shapes come before those of its children, so the list follows
        /// the tree order.
        /// </summary>
        private IList<NbShapeWrapper> CreateNode(ISmartArtNode node)
        {
            var shapes = new List<NbShapeWrapper>();
            // Go through every shape.
            foreach(ISmartArtShape shape in node.Shapes)
                shapes.Add(Slide.Create(shape, NbShape.LockShape));

            // Convert child nodes.
            foreach (ISmartArtNode child in node.ChildNodes)
                shapes.AddRange(CreateNode(child));

            return shapes;
        }
        #endregion
    }
}
