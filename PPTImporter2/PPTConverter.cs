using System.IO;
using System;
using System.Linq;
using System.Windows.Forms;

using Aspose.Slides;
using System.Threading;
using galnolin.NBDocumentWrapper;
using Newtonsoft.Json;

namespace PPTImporter2
{
    /// <summary>
    /// Class that converts PPT presentation to Notebook.
    /// </summary>
    internal class PPTConverter : IDisposable
    {
        /// <summary>
        /// Represents Aspose.Slides license
        /// Aspose.Slides.Product.Family.lic File have to be in the same folder as PPTImport2.exe
        /// </summary>
        private static License pptLicense = new License();
        /// <summary>
        /// Represents Aspose.Pdf license
        /// Aspose.Pdf.Product.Family.lic File have to be in the same folder as PPTImport2.exe
        /// </summary>
        private static Aspose.Pdf.License pdfLicense = new Aspose.Pdf.License();

        /// <summary>
        ///     Apply Aspose licenses
        /// </summary>
        private static void ApplyLicense()
        {
            pptLicense.SetLicense("Aspose.Slides.Product.Family.lic");
            pdfLicense.SetLicense("Aspose.Pdf.Product.Family.lic");
        }

		/// <summary>
		/// The main entry point.
		/// </summary>
		/// <param name="args">The first argument is the input PowerPoint/PDF file, the second is the output Notebook file.</param>
		[STAThread]
		private static void Main(string[] args)
		{
            // With fewer than two arguments the process exits without writing a status file.
            if (args.Length < 2)
            {
                return;
            }

            string input = args[0];
            string nbFile = args[1];
            // Both flags are read only from the third argument, so at most one of the two modes is
            // on.
            bool asImages = args.Length > 2 && args[2] == "--as-one-image";
            bool asAnotationsWithFailAsImages = args.Length > 2 && args[2] == "--as-image-if-fail";
            string fallbackFileName = "";
            // The status file name is recognised only as the fifth argument after the flag, for
            // example: in.pptx out.nb --as-image-if-fail --fallback-filename status.json.
            if (args.Length > 3 && args[3] == "--fallback-filename" && args.Length > 4)
            {
                fallbackFileName = args[4];
            }
            
            // The result is reported only through the status file, so without its name nothing is
            // converted.
            if (!File.Exists(input) || fallbackFileName == "")
            {
                return;
            }

            Application.EnableVisualStyles();
            using (PPTConverter converter = new PPTConverter())
            {
                Progress progress = new Progress(input);
				// Closing the window only sets the abort flag. The worker checks it between slides
				// and pages.
				progress.OnExit += delegate() { converter.Abort(); };

				// The conversion runs on a worker thread while this STA thread runs the message
				// loop of the progress window.
				Thread t = new Thread(state =>
				{
					using (var wrapper = new galnolin.GALNOLIN())
					{
                        // Licenses are applied before any Aspose document is opened by the
                        // conversion.
                        ApplyLicense();
						NbPptPage.FindNotebook();
						converter.Convert(wrapper, input, nbFile, asImages, asAnotationsWithFailAsImages, fallbackFileName);
					}
					progress.InvokeClose();
				});

				t.Start();
				global::System.Windows.Forms.Application.Run(progress);
				// Application.Run returns when the window closes, which may be a user closing it
				// before the worker ends. Join waits for the worker to see the abort.
				t.Join();
			}
		}

        public class Status {
            public class ExceptionData
            {
                /// <summary>
                ///     Last slide converted successfully before exception
                /// </summary>
                public int lastSlide = 0;
                public bool valid = true;
            }
            /// <summary>
            ///     Exception data instance in "as Annotations" mode
            /// </summary>
            public Status.ExceptionData exceptionAsObjects
            {
                get;
                set;
            }
            /// <summary>
            ///     Exception data instance in "as Images" mode
            /// </summary>
            public Status.ExceptionData exceptionAsImages
            {
                get;
                set;
            }

            /// <summary>
            ///     Indicates if the exception was thrown when saving notebook file
            /// </summary>
            public bool exceptionWrite2File
            {
                get;
                set;
            }

            public bool success
            {
                get;
                set;
            }

            public bool asOneImage
            {
                get;
                set;
            }

            /// <summary>
            /// Slide numbers go to the objects record until it is marked invalid, and to the images
            /// record after that.
            /// </summary>
            public void SetLastSlide(int number)
            {
                if (exceptionAsObjects.valid)
                {
                    exceptionAsObjects.lastSlide = number;
                } else
                {
                    exceptionAsImages.lastSlide = number;
                }
            }
        }

        /// <summary>
        /// Serialized to JSON at the end of Convert. Its public member names become the keys of the
        /// status file.
        /// </summary>
        private Status status = new Status();

		/// <summary>
		/// Set when the conversion is aborted from the progress window.
		/// </summary>
		private volatile bool abort = false;

        private PPTConverter()
        {
            status.exceptionAsImages = new Status.ExceptionData();
            status.exceptionAsObjects = new Status.ExceptionData();
        }

        /// <summary>
        /// Aborts the conversion.
        /// </summary>
        void Abort()
        {
			abort = true;
        }

        private void TryAsImages(galnolin.GALNOLIN wrapper, string input, string nbFile)
        {
            try
            {
                using (IDocument document = wrapper.CreateDocument())
                {
                    ConvertAsImages(document, input, nbFile);
                }
            } catch (Exception)
            {
                // Failures are recorded rather than thrown, so Convert still reaches the status
                // file write.
                status.success = false;
                status.exceptionAsImages.valid = false;
            }
           
        }
        /// <summary>
		/// Converts a PowerPoint presentation file to a Notebook file.
		/// </summary>
		/// <param name="input">The PowerPoint input file path.</param>
		/// <param name="nbFile">The nb output file path.</param>
		private void Convert(galnolin.GALNOLIN wrapper, string input, string nbFile, bool asImages, bool asAnotationsWithFailAsImages, string fallbackFileName)
		{
            status.asOneImage = asImages;

            // options will be shared between pdf as pptx and pptx as nb, but pdf as pptx has exceptions thrown and output not shared to pptx-nb
            if (status.asOneImage)
            {
                // Marking the objects record invalid makes SetLastSlide write to the images record
                // in this mode.
                status.exceptionAsObjects.valid = false;
            }

            // Try converting either pdf as full images or pdf/ppt to objects, failure on objects will attempt as full images
            if (asImages)
            {
                TryAsImages(wrapper, input, nbFile);
            } else
            {
                try
                {
                    using (IDocument document = wrapper.CreateDocument())
                    {
                        string intermediateFile = ConvertInputToPPT(document, input);
                        ConvertPPTToNotebook(document, intermediateFile, nbFile, asImages);
                        // An aborted run leaves success false even though nothing was thrown.
                        status.success = !abort;
                    }
                }
                catch (Exception)
                {
                    status.success = false;
                    status.exceptionAsObjects.valid = false;
                    // The retry builds a new document from the wrapper, and TryAsImages sets
                    // success again.
                    if (asAnotationsWithFailAsImages)
                    {
                        TryAsImages(wrapper, input, nbFile);
                    }
                }
            }
            
			// The status file is written on every path that reaches here, including an abort.
			var jsonFile = JsonConvert.SerializeObject(status);
            // Create or overwrite the file 
            System.IO.File.WriteAllText(fallbackFileName, jsonFile);
        }

        /// <summary>
        /// Converts a PowerPoint presentation file to a Notebook file using images.
        /// </summary>
        /// <param name="document">The Wrapper document</param>
        /// <param name="input">The PowerPoint input file path.</param>
        /// <param name="nbFile">The nb output file path.</param>
        private void ConvertAsImages(IDocument document, string input, string nbFile)
        {
            // The comparison is on the lower-cased extension, so ".PDF" also takes the PDF path.
            string ext = Path.GetExtension(input).ToLower();
            if (ext == ".pdf")
            {
                ConvertPDFToNotebook(document, input, nbFile);
            } else
            {
                ConvertPPTToNotebook(document, input, nbFile, true);
            }
            status.success = !abort;
        }

        /// <summary>
		/// Convert PowerPoint or PDF to intermediate PowerPoint file.
		/// </summary>
		/// <param name="document">The import wrapper document.</param>
		/// <param name="input">The input file path.</param>
		/// <returns>The intermediate file.</returns>
		/// <remarks>The intermediate file is created with the <paramref name="document"/> object and is unmanaged, but is
		/// scoped inside a using statement in <see cref="Convert"/>.</remarks>
		private string ConvertInputToPPT(IDocument document, string input)
        {
            string intermediateFile = input;
			if (Path.GetExtension(input).ToLower() == ".pdf") {
                using (var pdfDoc = new Aspose.Pdf.Document(input))
                {
                    Aspose.Pdf.PptxSaveOptions saveOptions = new Aspose.Pdf.PptxSaveOptions();
                    // Keeping slides as shapes rather than images gives the object conversion
                    // content to work with.
                    saveOptions.SlidesAsImages = false;
                    saveOptions.TryMergeAdjacentSameBackgroundImages = true;
                    intermediateFile = document.GetTemporaryPath(".pptx", "intermediate");
                    pdfDoc.Save(intermediateFile, saveOptions);
                }
            }
            // Null on abort makes ConvertPPTToNotebook return without converting.
            if (abort)
            {
                return null;
            }

            return intermediateFile;
        }

		/// <summary>
		/// Converts a PowerPoint presentation file to a Notebook file.
		/// </summary>
		/// <param name="document">The import wrapper document.</param>
		/// <param name="pptFilePath">The ppt input file path.</param>
		/// <param name="notebookFilePath">The nb output file path.</param>
		private void ConvertPPTToNotebook(IDocument document, string pptFilePath, string notebookFilePath, bool asImages)
		{
			if (pptFilePath == null || !File.Exists(pptFilePath))
				return;
				
			using (var presentation = new Presentation(pptFilePath))
            {
				// The page ratio has to be set before slides are created, because text conversion
				// scales by NbPptPage.PageWidthRatio.
				NbPptPage.SetPageRatio(presentation);

				// All page wrappers are built up front. Each one is disposed right after its
				// Create.
				var slides = presentation.Slides.Select(x => new NbPptPage(document, x)).ToList();
				for (int i = 0; i < slides.Count; ++i)
				{
					if (abort)
					{
						break;
					}
					slides[i].Create(asImages);
					// This is a one-based count of finished slides. A failure on the third slide
					// leaves it at 2.
					status.SetLastSlide(i+1);
					// close out memory
					slides[i].Dispose();
				}
            }
			// An aborted run saves no notebook file.
			if (abort)
			{
				return;
			}

			// capture any exception that might be thrown
			status.exceptionWrite2File = true;
			
            // The flag is true only while saving. A throw here leaves it true in the status file.
            document.SaveToFile(notebookFilePath);

			// set no exception
			status.exceptionWrite2File = false;
		}

        /// <summary>
        ///		Converts a PDF presentation file to a Notebook file.
        /// </summary>
        /// <param name="document"> The import wrapper document.</param>
        /// <param name="pdfFile">The pdf input file path.</param>
        /// <param name="notebookFilePath">The nb output file path.</param>
        private void ConvertPDFToNotebook(IDocument document, string pdfFile, string notebookFilePath)
        {
            using (var pdfDoc = new Aspose.Pdf.Document(pdfFile))
            {
                // This path does not update lastSlide.
                var slides = pdfDoc.Pages.Select(x => new NbPdfPage(document, x)).ToList();
                for (int i = 0; i < slides.Count; ++i)
                {
                    if (abort)
                    {
                        break;
                    }
                    slides[i].Create();
                    // close out memory
                    slides[i].Dispose();
                }
            }
            if (abort)
            {
                return;
            }

            document.SaveToFile(notebookFilePath);
        }

        public void Dispose()
        {
        }
    }
}
