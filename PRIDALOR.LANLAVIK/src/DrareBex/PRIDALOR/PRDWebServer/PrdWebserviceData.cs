// Data classes of the PRD web service reference (contract PrdWebservice): XmlSerializer types in the namespace
// http://service/ with unqualified member elements and unwrapped (repeated-element) arrays; only the members the
// callers use.

#pragma warning disable 1591

namespace DrareBex.PRIDALOR.PRDWebServer {
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <summary>NPK position that has products (result of getPRDRelatedNPKPositionsForChapter).</summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class npkPosition {
        /// <summary>
        /// With no ElementName set, each element name is the property name exactly as written, case
        /// included. Renaming mainPos or any other property here changes which XML element it binds
        /// to. An element that matches no property is skipped, and the property keeps its default.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string mainPos { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string subPos { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string variable { get; set; }
        /// <summary>
        /// prdQuantity is a non-nullable int, so it stays 0 when the element is absent. A missing
        /// count and a count of zero look the same to callers.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int prdQuantity { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string varText1 { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string varText2 { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string varText3 { get; set; }
    }
    
    /// <summary>Product (result of getPRDForNPKPos).</summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class prd {
        /// <summary>
        /// The product id is read as a string, as in prdDetail.id, while mediaInfo.id is an int.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string id { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name { get; set; }
        /// <summary>
        /// Each npkPos child of a product adds one string to this array, so one product can list
        /// several NPK positions.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string[] npkPos { get; set; }
        /// <summary>
        /// The eight infoAdd* flags are plain bools that stay false when absent. Five of them (CAD,
        /// Cert, Description, MLV, More) share their name with an infoAdd*List array of prdDetail;
        /// Catalog, Ecobau and Textures have no list there.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddCAD { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddCatalog { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddCert { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddDescription { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddEcobau { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddMLV { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddMore { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool infoAddTextures { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string productDescription { get; set; }
        /// <summary>
        /// The picture ids are ints and read as 0 when their element is missing, so this type
        /// cannot tell a 0 id from no picture.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int productPictureId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int productPicturePreviewId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierName { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int supplierPictureId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int supplierPicturePreviewId { get; set; }
    }
    
    /// <summary>Product details with supplier, text modules, pictures and documents (result of getPRDDetail).</summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class prdDetail {
        /// <summary>
        /// prdDetail repeats the id, name and supplier fields of prd but calls its text field
        /// description, not productDescription. Each property binds only to the element of its own
        /// name.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string id { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string description { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int supplierPictureId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int supplierPicturePreviewId { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierName { get; set; }
        /// <summary>
        /// The supplier contact fields are plain strings that stay null when the response leaves
        /// them out. Nothing here checks their format.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierStreet { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierAddressline2 { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierPostalcode { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierTown { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierTelefon { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierFax { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierEmail { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string supplierWebsite { get; set; }
        /// <summary>
        /// Each textmodules element becomes one textmodule with its own title and text.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public textmodule[] textmodules { get; set; }
        /// <summary>
        /// prevPictures and pictures are two independent int arrays. Nothing in this type ties
        /// prevPictures[i] to pictures[i] or requires equal lengths.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int[] prevPictures { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int[] pictures { get; set; }
        /// <summary>
        /// The five infoAdd*List arrays share the mediaInfo element type and differ only in the
        /// element name they read.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public mediaInfo[] infoAddDescriptionList { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public mediaInfo[] infoAddCADList { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public mediaInfo[] infoAddMLVList { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public mediaInfo[] infoAddMoreList { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public mediaInfo[] infoAddCertList { get; set; }
    }
    
    /// <summary>Downloaded file or picture (result of getDownload).</summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class download {
        /// <summary>
        /// DataType base64Binary makes the serializer decode the element's base64 text into this
        /// byte array. mimetype is read as separate text and is not checked against the bytes.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified, DataType="base64Binary")]
        public byte[] content { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string mimetype { get; set; }
    }
    
    /// <summary>
    /// A titled text block: the element type of prdDetail.textmodules.
    /// </summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class textmodule {
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string title { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string text { get; set; }
    }
    
    /// <summary>Document attached to a product (elements of the prdDetail.infoAdd*List collections).</summary>
    [Serializable]
    [XmlType(Namespace=PrdWebserviceClient.ServiceNamespace)]
    public class mediaInfo {
        /// <summary>
        /// A display name and a file name are kept as separate strings; the int id stays 0 when its
        /// element is absent.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string name { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public int id { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string filename { get; set; }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public string mimetype { get; set; }
    }
}

#pragma warning restore 1591
