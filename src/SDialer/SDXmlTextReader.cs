/*
 * Extends XmlTextReader with helpers that scan to a named element and read a colour or font from
 * its attributes by position, not by name. Read(element) leaves the reader on that element, so
 * ReadColor or ReadFont is called right after it returns true.
 */
using System;
using System.Xml;
using System.Drawing;

namespace SDialer
{
    class SDXmlTextReader : XmlTextReader
    {
        public SDXmlTextReader(string file) : base(file)
        {
            // A null resolver keeps the reader from fetching external DTDs or entities the file
            // refers to.
            this.XmlResolver = null;
        }

        public bool Read(string element)
        {
            while (base.Read())
            {
                // Only start elements with an exactly matching name stop the scan; reaching the
                // end of the document returns false.
                if (base.NodeType == XmlNodeType.Element &&
                    base.Name == element)
                    return true;
            }
            return false;
        }

        public bool ReadAttribute(int i)
        {
            if (i >= this.AttributeCount)
                return false;
            else
            {
                this.MoveToAttribute(i);
                this.ReadAttributeValue();
                return true;
            }
        }

        public Color ReadColor()
        {
            int[] c = new int[3];

            this.MoveToAttribute(0);
            this.ReadAttributeValue();
            // Attributes 0, 1 and 2 become red, green and blue; values outside 0 to 255 make
            // Color.FromArgb throw.
            c[0] = Convert.ToInt32(this.Value);

            this.MoveToAttribute(1);
            this.ReadAttributeValue();
            c[1] = Convert.ToInt32(this.Value);

            this.MoveToAttribute(2);
            this.ReadAttributeValue();
            c[2] = Convert.ToInt32(this.Value);

            return Color.FromArgb(c[0], c[1], c[2]);
        }

        private FontStyle fontStyle(string fnstyle)
        {
            // One style is recognised, case-insensitively; "Bold" gives Bold, but combined text
            // such as "bold italic" gives Regular.
            string fn = fnstyle.ToLower();
            if (fn == "bold") return FontStyle.Bold;
            if (fn == "italic") return FontStyle.Italic;
            if (fn == "underline") return FontStyle.Underline;
            if (fn == "strikeout") return FontStyle.Strikeout;
            
            return FontStyle.Regular;
        }

        public Font ReadFont()
        {
            string font = "";
            this.MoveToAttribute(0);
            this.ReadAttributeValue();
            font = this.Value;

            float emsize = 8;
            this.MoveToAttribute(1);
            this.ReadAttributeValue();
            // The size is parsed as an integer, so a value such as 8.5 throws a FormatException.
            emsize = Convert.ToInt32(this.Value);

            FontStyle fs;
            this.MoveToAttribute(2);
            this.ReadAttributeValue();
            fs = fontStyle(this.Value);

            return new Font(font, emsize, fs);
        }
    }
}
