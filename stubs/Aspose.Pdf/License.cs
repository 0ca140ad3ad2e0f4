// Stand-in for the paid Aspose.Pdf licence class: it accepts no licence at all.
using System;

namespace Aspose.Pdf
{
    /// <summary>
    /// The Aspose.Pdf licence.
    /// </summary>
    public class License
    {
        /// <summary>
        /// Applies a licence file. This build holds no licence that it can accept, so it always refuses.
        /// </summary>
        /// <param name="licenseName">The licence file name.</param>
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("The licence '" + licenseName + "' cannot be accepted: this build of Aspose.Pdf is an unlicensed stand-in.");
        }
    }
}
