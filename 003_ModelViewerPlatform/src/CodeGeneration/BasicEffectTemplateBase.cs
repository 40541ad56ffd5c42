using System.Text;

namespace ModelViewer.Platform.CodeGeneration
{
    /// <summary>
    /// Base of the BasicEffect code template: collects the text that the template writes.
    /// </summary>
    public class BasicEffectTemplateBase
    {
        #region Fields.

        private StringBuilder generationEnvironment;

        #endregion

        #region Properties.

        /// <summary>
        /// The text written so far; setting null starts an empty one.
        /// </summary>
        public StringBuilder GenerationEnvironment
        {
            get
            {
                if (generationEnvironment == null)
                {
                    generationEnvironment = new StringBuilder();
                }

                return generationEnvironment;
            }
            set
            {
                generationEnvironment = value;
            }
        }

        #endregion

        #region Methods.

        public void Write(string textToAppend)
        {
            GenerationEnvironment.Append(textToAppend);
        }

        public void WriteLine(string textToAppend)
        {
            GenerationEnvironment.AppendLine(textToAppend);
        }

        #endregion
    }
}
