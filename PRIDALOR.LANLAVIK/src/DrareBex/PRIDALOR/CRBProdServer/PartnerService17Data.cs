// Data classes of the partner service reference (contract PartnerService17Soap): XmlSerializer types in the
// namespace http://www.crbnet.ch/crbox_partner, with only the members the callers use.

#pragma warning disable 1591

namespace DrareBex.PRIDALOR.CRBProdServer {
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>Eye-catcher drawing (result of downloadDrawing); also built locally holding only the number.</summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class Drawing {
        /// <summary>
        /// A Drawing built locally leaves mimeType and imgData null.
        /// </summary>
        public string number { get; set; }
        public string mimeType { get; set; }
        /// <summary>
        /// XmlSerializer maps byte[] to base64 text by default, so imgData holds the decoded bytes;
        /// an absent element leaves it null.
        /// </summary>
        public byte[] imgData { get; set; }
    }
    
    /// <summary>One NPK chapter (result of downloadNPK).</summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKChapter {
        public TLanguage language { get; set; }
        /// <summary>
        /// version, releaseYear and stand are int, so an element missing from the reply leaves 0,
        /// which reads the same as a 0 that was sent.
        /// </summary>
        public int version { get; set; }
        public int releaseYear { get; set; }
        public int stand { get; set; }
        public string number { get; set; }
        public string title { get; set; }
        /// <summary>
        /// With no XmlArray attribute, each array is a wrapper element named like the property.
        /// Items typed NPKApplicationTitle come through as that subclass because NPKApplication
        /// names it with XmlInclude.
        /// </summary>
        public NPKApplication[] application { get; set; }
        /// <summary>
        /// Entries can be NPKNode or any of the four subclasses listed on NPKNode, so code reading
        /// them must test the runtime type.
        /// </summary>
        public NPKNode[] subNodes { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKChapterShort {
        /// <summary>
        /// The short form returned by the chapter lists carries only the chapter number.
        /// </summary>
        public string number { get; set; }
    }
    
    /// <summary>
    /// XmlInclude lets XmlSerializer accept an NPKApplicationTitle wherever NPKApplication is
    /// declared. Without it, a reply tagged with the subclass type fails to deserialize.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(NPKApplicationTitle))]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKApplication {
        public string number { get; set; }
        public string description { get; set; }
        /// <summary>
        /// bool defaults to false, so an absent contractRelevant element reads as false.
        /// </summary>
        public bool contractRelevant { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKApplicationTitle : NPKApplication {
        /// <summary>
        /// Titles nest further applications, and those can be titles again, so the application tree
        /// has to be walked recursively.
        /// </summary>
        public NPKApplication[] subNodes { get; set; }
    }
    
    /// <summary>
    /// Node of a chapter. Derived: NPKNodeWithVariables, NPKPositionBase (a node with variables),
    /// NPKRepeatPosition and NPKSubposition (both positions).
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(NPKNodeWithVariables))]
    [XmlInclude(typeof(NPKPositionBase))]
    [XmlInclude(typeof(NPKRepeatPosition))]
    [XmlInclude(typeof(NPKSubposition))]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKNode {
        public string number { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        /// <summary>
        /// The node tree is recursive through subNodes. A leaf has null or an empty array,
        /// depending on whether its wrapper element was sent.
        /// </summary>
        public NPKNode[] subNodes { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKNodeWithVariables : NPKNode {
        /// <summary>
        /// Only NPKNodeWithVariables and its subclasses carry variables; a plain NPKNode has no
        /// such element.
        /// </summary>
        public NPKVariable[] variables { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKPositionBase : NPKNodeWithVariables {
        /// <summary>1 = read-only title, 0 = editable title.</summary>
        public int titleReadOnly { get; set; }
        public string publicationCode { get; set; }
        public string hint { get; set; }
        public string drawingID { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKRepeatPosition : NPKPositionBase {
        public string template { get; set; }
        public string untilPosition { get; set; }
    }
    
    /// <summary>Priced position; NaN marks a missing price.</summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKSubposition : NPKPositionBase {
        public string unit { get; set; }
        /// <summary>
        /// An absent price element leaves 0.0, not NaN, so only a NaN actually sent in the reply
        /// marks a missing price.
        /// </summary>
        public double price1 { get; set; }
        public double price2 { get; set; }
        public double price3 { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKVariable {
        public string number { get; set; }
        public string description { get; set; }
        /// <summary>Character offset of the entry within description; the reader lowers it line by line.</summary>
        public int entryStart { get; set; }
        public string group { get; set; }
        public string publicationCode { get; set; }
        /// <summary>
        /// Each string array is a wrapper element with one string child per entry. It is null when
        /// the wrapper is absent and empty when the wrapper is present with no children.
        /// </summary>
        public string[] requiredNodes { get; set; }
        public string[] disallowedNodes { get; set; }
        public string hint { get; set; }
    }
    
    /// <summary>NPK chapter directory (result of downloadNPKGliederung).</summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKGliederungStructure {
        public TLanguage language { get; set; }
        public int version { get; set; }
        /// <summary>
        /// Directory nodes nest through subNodes to any depth, each with its own releaseYear.
        /// </summary>
        public NPKGliederung[] subNodes { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKGliederung {
        public string number { get; set; }
        public int releaseYear { get; set; }
        public string title { get; set; }
        public NPKGliederung[] subNodes { get; set; }
    }
    
    /// <summary>eBKP structure (result of downloadEBKP).</summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class eBKP_Structure {
        public TLanguage language { get; set; }
        public int version { get; set; }
        public string title { get; set; }
        public string abbreviatedTitle { get; set; }
        /// <summary>
        /// eBKP_Node entries nest through subNodes in the same way.
        /// </summary>
        public eBKP_Node[] subNodes { get; set; }
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class eBKP_Node {
        public string levelCode { get; set; }
        public string title { get; set; }
        public string costDefinition { get; set; }
        public eBKP_Node[] subNodes { get; set; }
    }
    
    // Types only named by the contract; none of their members is used, so none is declared.
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class NPKVersion {
    }
    
    /// <summary>
    /// XmlSerializer skips child elements it has no member for, so these member-less types
    /// deserialize as empty objects whatever the reply contains.
    /// </summary>
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class BKPStructure {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class EKGStructure {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class EA_ElementArtInfo {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class EA_EAGNode {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class EA_ElementArt {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class CRBFile {
    }
    
    [Serializable]
    [XmlType(Namespace=PartnerService17SoapClient.ServiceNamespace)]
    public class UnitOfMeasure {
    }
}

#pragma warning restore 1591
