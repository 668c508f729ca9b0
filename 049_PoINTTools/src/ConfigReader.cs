using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Threading;


namespace PoINT.Tools
{
    /// <summary>
    /// Reader object to read, create and write XML-files.
    /// This is internal class, meaning it should not be 
    /// used outside this C# project without extra visibility
    /// specification.
    /// </summary>
    internal class ConfigReader
    {
        /// <summary>
        /// Holds the loaded document for the lifetime of this reader; every read and write below
        /// works on this one document, and each such call does nothing and returns its failure
        /// value when it is null.
        /// </summary>
        private XmlDocument m_doc;
        // number format info is used as a static instance because it has
        // been reported it is slow in XP-systems
        private static NumberFormatInfo numberFormatInfo;


        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfigReader()
        {
            m_doc = new XmlDocument();
            // With no resolver, external entities and DTDs named in loaded XML are not fetched.
            m_doc.XmlResolver = null;
            // The static field is overwritten by every new reader, so number parsing uses the
            // culture of the thread that most recently constructed one.
            numberFormatInfo = Thread.CurrentThread.CurrentCulture.NumberFormat;
        }

        /// <summary>
        /// Reads a file from disk.
        /// </summary>
        /// <param name="fileName">The name of the file to read.</param>
        public void ReadFile(string fileName)
        {
            // validate parameter
            if (string.IsNullOrEmpty(fileName))
            {
                // An empty name also throws, as ArgumentNullException rather than
                // ArgumentException.
                throw new ArgumentNullException("fileName");
            }

            // check if XML doc initialized
            if (m_doc != null)
            {
                // create new reader
                using (XmlTextReader reader = new XmlTextReader(fileName))
                {
                    // The reader needs its own null resolver as well; setting it only on the
                    // document does not cover loading through this reader.
                    reader.XmlResolver = null;
                    // remove old document data
                    m_doc.RemoveAll();
                    // load file
                    m_doc.Load(reader);
                }
            }
        }

        /// <summary>
        /// Reads given string as xml.
        /// </summary>
        public void ReadString(string xml)
        {
            // validate parameter
            if (string.IsNullOrEmpty(xml))
            {
                throw new ArgumentNullException("xml");
            }

            // check if XML doc initialized
            if (m_doc != null)
            {
                // LoadXml replaces the whole document, and throws XmlException on malformed text,
                // which is not caught here.
                m_doc.LoadXml(xml);
            }
        }

        //
        // Writes registry to file.
        //
        public bool WriteFile(string fileName)
        {
            // validate parameter
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // Stays false on any failure: a missing directory that cannot be created, an I/O error
            // or a save error, because every exception is caught below.
            bool ret = false;

            // check if document initialized
            if (m_doc != null)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(fileName);
                    if (!fileInfo.Directory.Exists) {
                        fileInfo.Directory.Create();
                    }
                    // The file is written as UTF-16 and replaces any existing content.
                    using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Unicode))
                    {
                        // set formatting
                        writer.Formatting = Formatting.Indented;
                        // save file
                        m_doc.Save(writer);
                        ret = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }

        public string GetStringValue(string path)
        {
            // validate parameter
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            string ret = null;

            // check if XML doc initialized
            if (m_doc != null)
            {
                try
                {
                    // Dotted paths become XPath, so "a.b.c" is searched as "a/b/c". A relative
                    // path matches from the document node, so the first segment must name the root
                    // element.
                    XmlNodeList nodelist = m_doc.SelectNodes(ConvertToSearchableString(path));

                    // check if any nodes found
                    if (nodelist.Count > 0)
                    {
                        // Only the first match is read, and InnerText joins the text of all
                        // descendants.
                        ret = nodelist[0].InnerText;
                    }
                }
                catch (System.Xml.XPath.XPathException)
                {
                }
            }

            return ret;
        }

        public int GetNumericValue(string path)
        {
            // validate parameter
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            // int.MinValue means "not found or not parsable", so a stored value of int.MinValue
            // cannot be told apart from a missing one.
            int ret = int.MinValue;

            string val = GetStringValue(path);

            int temp;
            // NumberStyles.Number allows group separators and a decimal point of the current
            // culture, but a fractional value such as "1.5" fails to fit int and gives the
            // sentinel.
            if (!string.IsNullOrEmpty(val) && int.TryParse(val, NumberStyles.Number, numberFormatInfo, out temp))
            {
                ret = temp;
            }

            return ret;
        }

        public uint GetUnsignedNumericValue(string path)
        {
            // validate parameter
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            // uint.MaxValue is the "missing" sentinel, so a stored 4294967295 reads back as
            // missing.
            uint ret = uint.MaxValue;

            string val = GetStringValue(path);

            uint temp;
            if (!string.IsNullOrEmpty(val) && uint.TryParse(val, NumberStyles.Number, numberFormatInfo, out temp))
            {
                ret = temp;
            }

            return ret;
        }

        public bool SetValue(string path, object value)
        {
            // validate parameters
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            bool ret = false;

            // The same dotted-to-slash conversion is applied before both the lookup and
            // CreatePath.
            path = ConvertToSearchableString(path);

            // check if XML doc initialized
            if (m_doc != null)
            {
                try
                {
                    XmlNodeList nodelist = m_doc.SelectNodes(path);

                    // check if any nodes found
                    if (nodelist.Count == 0)
                    {
                        // path was not found, need to create
                        XmlNode node = CreatePath(path);
                        // CreatePath returns null when an element name is invalid; the write then
                        // fails and leaves false.
                        if (node != null)
                        {
                            // create new node
                            XmlText newNode = m_doc.CreateTextNode(value.ToString());
                            if (newNode != null)
                            {
                                node.AppendChild(newNode);
                                ret = true;
                            }
                        }
                    }
                    else
                    {
                        // path found
                        XmlNode xmlnode = nodelist[0];

                        // check if any children and if it is a text node
                        if (xmlnode.FirstChild != null && xmlnode.FirstChild.NodeType == XmlNodeType.Text)
                        {
                            // Only the first text child is replaced; any further text nodes under
                            // the element stay and still appear in InnerText.
                            xmlnode.FirstChild.Value = value.ToString();
                            ret = true;
                        }
                        else
                        {
                            // create new text node for this element
                            XmlText newNode = m_doc.CreateTextNode(value.ToString());
                            xmlnode.AppendChild(newNode);
                            ret = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// Creates the elements along a slash path, matching existing names case-insensitively. It
        /// returns the last element, or null on failure.
        /// </summary>
        private XmlNode CreatePath(string path)
        {
            if (path == null)
            {
                return null;
            }

            // values in path should not start with '/
            string tempPath = path;
            if (tempPath.StartsWith("/"))
            {
                // TrimStart removes every leading slash, so "//a/b" becomes "a/b".
                tempPath = tempPath.TrimStart(new char[] { '/' });
            }

            // split the path apart
            string[] fields = tempPath.Split(new char[] { '/' });
            // get the first node
            XmlNode parentNode = null;
            foreach (XmlNode node in m_doc.ChildNodes)
            {
                // skip anything that is not an element
                if (node.NodeType == XmlNodeType.Element)
                {
                    parentNode = node;
                    break;
                }
            }

            // make sure the root node exists
            if (parentNode == null)
            {
                // With no root element the document node itself is the parent, so the first
                // created element becomes the root.
                parentNode = m_doc;
            }

            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;

            try
            {
                // loop fields
                int startIndex = 0;
                // A first segment equal to the root element name is skipped, so "Config/x" and "x"
                // both land under the root. Example: root "Config", path "Config/a/b" walks to a,
                // then creates b.
                if (fields.Length > 0 && string.Compare(parentNode.Name, fields[0], true, cultureInfo) == 0)
                {
                    startIndex = 1;
                }
                for (int ii = startIndex; ii < fields.Length; ++ii)
                {
                    string childName = fields[ii];

                    // find the child node
                    XmlNode childNode = null;
                    foreach (XmlNode node in parentNode.ChildNodes)
                    {
                        if (string.Compare(node.Name, childName, true, cultureInfo) == 0)
                        {
                            childNode = node;
                            break;
                        }
                    }

                    // create the child node if it doesn't exist, OR in case of last node, always create a new one
                    if (childNode == null || ii == fields.Length - 1)
                    {
                        // The last segment is always appended as a new element even when a
                        // same-named one exists. SetValue only reaches this when the XPath lookup
                        // found nothing.
                        childNode = m_doc.CreateElement(childName);
                        parentNode.AppendChild(childNode);
                    }

                    // next loop
                    parentNode = childNode;
                }
            }
            catch (Exception)
            {
                parentNode = null;
            }

            return parentNode;
        }

        /// <summary>
        /// Every dot becomes a slash, so names containing dots cannot be addressed.
        /// </summary>
        private static string ConvertToSearchableString(string path)
        {
            string retVal = path;

            // validate parameter
            if (!string.IsNullOrEmpty(path))
            {
                // replace all dots with forward slashes
                retVal = path.Replace(".", "/");
            }
            
            return retVal;
        }
    }
}
