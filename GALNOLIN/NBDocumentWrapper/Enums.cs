/*
 * Declares four fill styles numbered 0 to 3, and two image fill modes: tile as 0 and stretch as 1.
 */
namespace galnolin
{
    namespace NBDocumentWrapper
    {
        public enum FillStyle
        {
            NoFill = 0,
            Solid = 1,
            Pattern = 2,
            Picture = 3
        }
        
        public enum ImageFillMode
        {
            eTile = 0,
            eStretch = 1
        }
    }
}
