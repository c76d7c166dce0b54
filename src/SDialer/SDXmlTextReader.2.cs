/*
 * Extends XmlTextReader with helpers that seek a named element and turn its positional attributes
 * into drawing values. ReadColor builds a Color from three integer attributes, and ReadFont builds
 * a Font from name, size and style attributes. Callers first move onto an element with
 * Read(element), then call ReadColor or ReadFont, which take attributes 0 to 2 in a fixed order.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;

namespace SDialer
{
    class SDXmlTextReader : XmlTextReader
    {
        public SDXmlTextReader(string file) : base(file)
        {
        }

        public bool Read(string element)
        {
            // Nodes are consumed in document order until the first start element with this name;
            // returning false means the end of input was reached.
            while (Read())
            {
                if ((NodeType == XmlNodeType.Element) && (base.Name == element))
                    return true;
            }
            return false;
        }

        public bool ReadAttribute(int i)
        {
            if (i < AttributeCount)
            {
                MoveToAttribute(i);
                // Moving onto the attribute's text node makes Value hold that attribute's text.
                this.ReadAttributeValue();
                return true;
            }
            return false;
        }

        // -----------------------------------------------------------------
        // return color value
        // -----------------------------------------------------------------
        public Color ReadColor()
        {
            int[] colorPar = new int[3];

            // Attributes are taken by position, not by name, as red, green and blue. Fewer than
            // three attributes, non-numeric text, or values outside 0 to 255 make MoveToAttribute,
            // the conversion or FromArgb throw.
            MoveToAttribute(0);
            this.ReadAttributeValue();
            colorPar[0] = Convert.ToInt32(this.Value);
            MoveToAttribute(1);
            this.ReadAttributeValue();
            colorPar[1] = Convert.ToInt32(this.Value);
            MoveToAttribute(2);
            this.ReadAttributeValue();
            colorPar[2] = Convert.ToInt32(this.Value);

            return Color.FromArgb(colorPar[0], colorPar[1], colorPar[2]);
        }

        // -----------------------------------------------------------------
        // convert: className's font style to 'Font Style' class
        // -----------------------------------------------------------------
        private FontStyle fontStyle(string fnstyle)
        {
            string fn = fnstyle.ToLower();

            // Matching ignores case and accepts one style only; text such as "Bold, Italic" or an
            // unknown word yields Regular.
            if (fn == "bold")
                return FontStyle.Bold;
            else if (fn == "italic")
                return FontStyle.Italic;
            else if (fn == "underline")
                return FontStyle.Underline;
            else if (fn == "strikeout")
                return FontStyle.Strikeout;

            return FontStyle.Regular;
        }

        public Font ReadFont()
        {
            string name = "";
            float size=0f;
            FontStyle style;

            MoveToAttribute(0);
            this.ReadAttributeValue();
            name = this.Value;
            MoveToAttribute(1);
            this.ReadAttributeValue();
            // Size is parsed as an integer and then widened, so "12" gives 12f while "12.5" throws
            // a FormatException.
            size = (float) Convert.ToInt32(this.Value);
            MoveToAttribute(2);
            this.ReadAttributeValue();
            style = fontStyle(this.Value);

            return new Font(name, size, style);
        }

    }
}
