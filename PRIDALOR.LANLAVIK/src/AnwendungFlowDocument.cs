/*
 * Lets a FlowDocument take part in .NET ISerializable serialization by storing its content as XAML
 * text. GetObjectData writes the first block under the key "xaml", and the deserialization
 * constructor parses that text back into a Section and adds it as a block, so only that first
 * Section round-trips.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Xml;
using System.Windows.Markup;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// For serializing the contents of FlowDocument
    /// </summary>
    [Serializable]
    public class AnwendungFlowDocument : FlowDocument, ISerializable
    {
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            string xaml = "";
            StringBuilder s = new StringBuilder();
            // Only the first block is written, and a first block of any other type makes this cast
            // throw InvalidCastException.
            Section rootBlock = (Section)this.Blocks.FirstBlock;
            XamlWriter.Save( rootBlock, XmlWriter.Create( new StringWriter( s ) ) );
            xaml = s.ToString();
            info.AddValue( "xaml", xaml );
        }

        public AnwendungFlowDocument( SerializationInfo info, StreamingContext context )
        {
            string xaml = info.GetString( "xaml" );
            Section s = new Section();
            s = ( Section )XamlReader.Load( XmlReader.Create( new StringReader( xaml ) ) );
            Blocks.Add( s );
        }
        public AnwendungFlowDocument() { }

    }
}
