namespace Publisher.Tools
{
    /// <summary>
    /// An entry of a combo or list box: it shows its text and carries a value of its own, e.g. a
    /// recording speed or the job behind a volume name.
    /// </summary>
    public class TagItem<T>
    {
        private string m_text;
        private T m_tag;

        /// <summary>
        /// An entry without a value; its Tag is the default of T (null for jobs and devices).
        /// </summary>
        public TagItem(string text)
            : this(text, default(T))
        {
        }

        public TagItem(string text, T tag)
        {
            m_text = text;
            m_tag = tag;
        }

        public string Text
        {
            get
            {
                return m_text;
            }
        }

        public T Tag
        {
            get
            {
                return m_tag;
            }
        }

        /// <summary>
        /// Combo and list boxes show an entry by its ToString, so this is the text shown.
        /// </summary>
        public override string ToString()
        {
            return m_text;
        }
    }
}
