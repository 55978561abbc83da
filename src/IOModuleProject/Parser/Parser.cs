namespace VELRATOR.IOModuleProject.Parser
{
    ///<summary>Parser class to text splitting in relation of chars
    /// 
    ///</summary>
    public abstract class Parser
    {
        #region Fields

        /// <summary>
        /// Text to handle
        /// </summary>
        private string text;

        /// <summary>
        /// Char to remove from text
        /// </summary>
        private char[] remText;

        #endregion

        #region Properties

        /// <summary>
        /// Property of text to handle
        /// </summary>
        public string Text
        {
            // Text and RemText are plain storage with no checks, and both start null.
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// Property of char to remove
        /// </summary>
        public char[] RemText
        {
            // RemText holds the characters to remove. The array is stored by reference, so later
            // changes by the caller show through.
            get
            {
                return remText;
            }
            set
            {
                remText = value;
            }
        }

        #endregion
    }
}
