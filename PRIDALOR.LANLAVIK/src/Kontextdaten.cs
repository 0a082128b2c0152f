/*
 * Data objects that hold the context attached to a position: position ids, pictures, file bytes,
 * text modules, catalogue products and their detail records. Records from the web service enter
 * through the CopyFrom overloads, which map fields and build nested lists. Local copies are made
 * with copy constructors and Clone. PRDProdukt and PRDDetail pass their formatted NpkPos arrays to
 * each other. Each Visibility property is worked out again on every read, from a list count, a
 * string or a flag, so WPF bindings can show or hide the matching UI section.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace PRIDALOR.LANLAVIK
{
 /// <summary>
 /// Base class for context data. PosDateien, PRDDetail and PRDEintrag derive from it, so every one
 /// of them carries the three nullable ids and the two lists of information files and web links.
 /// </summary>
 [Serializable]
 public class Kontextdatum
 {
  #region Member

  /// <summary>
  /// Left null when no id is set; a nullable int keeps "not set" apart from an id of 0.
  /// </summary>
  public  int? npkHPosition;
  public  int? npkUPosition;
  public  int? npkVariable;

  /// <summary>
  /// Starts as an empty list, so the Visibility getters below can read Count on a new instance
  /// without a null check.
  /// </summary>
  private List<KontextdatenInformationsdatei> informationsDateien = new List<KontextdatenInformationsdatei>();
  private List<KontextdatenWeblink>           webLinks            = new List<KontextdatenWeblink>();

  #endregion

  #region Konstruktoren

  public Kontextdatum() { }

  /// <summary>
  /// Copies the npk ids, and the files and links as new lists.
  /// </summary>
  public Kontextdatum(Kontextdatum that)
  {
   npkHPosition        = that.npkHPosition;
   npkUPosition        = that.npkUPosition;
   npkVariable         = that.npkVariable;
   informationsDateien = new List<KontextdatenInformationsdatei>(that.informationsDateien);
   webLinks            = new List<KontextdatenWeblink>(that.webLinks);
  }

  #endregion

  #region Properties

  public List<KontextdatenInformationsdatei> InformationsDateien {get {return informationsDateien;} set {informationsDateien = value;}}
  public List<KontextdatenWeblink>           WebLinks            {get {return webLinks;           } set {webLinks            = value;}}

  /// <summary>
  /// Collapsed when the list has no entries and Visible otherwise, so a UI section bound to it
  /// shows only when at least one information file exists.
  /// </summary>
  public Visibility InformationsDateienVisibility
  {
   get
   {
    if (InformationsDateien.Count == 0) return Visibility.Collapsed;
    return                                     Visibility.Visible;
   }
  }

  public Visibility WebLinksVisibility
  {
   get
   {
    if (WebLinks.Count == 0) return Visibility.Collapsed;
    return                           Visibility.Visible;
   }
  }

  #endregion
 }

 /// <summary>
 /// One picture: an id, two file names, the raw image bytes, a MIME type and a checkbox state.
 /// PRDDetail copies only the pictures whose IsChecked is true.
 /// </summary>
 [Serializable]
 public class PictureData
 {
  #region Member

  private int    id;
  private string filename;
  private string filenameunique;
  private byte[] picturebytes;
  private string mimetype;
  private bool   ischecked;

  #endregion

  #region Konstruktoren

  public PictureData() {}

  /// <summary>
  /// Builds a new byte buffer through FillPictureBytes, so later writes to one object's bytes leave
  /// the other's alone. Null bytes are skipped, so the copy keeps PictureBytes null.
  /// </summary>
  public PictureData(PictureData that) 
  {
   Id             = that.Id;
   Filename       = that.Filename;
   FilenameUnique = that.FilenameUnique;
   if (that.PictureBytes != null) FillPictureBytes(that.PictureBytes);
   MimeType  = that.MimeType;
   IsChecked = that.IsChecked;
  }

  /// <summary>
  /// Compares only Id, Filename and FilenameUnique. Bytes, MimeType and IsChecked are ignored, so
  /// two pictures with the same names but different content count as equal. String != compares
  /// values, so two null names match. A null that throws NullReferenceException.
  /// </summary>
  public bool EqualTo(PictureData that)
  {
   if (Id             != that.Id)             return false;
   if (Filename       != that.Filename)       return false;
   if (FilenameUnique != that.FilenameUnique) return false;
   return  true;
  }
  
  #endregion

  #region Properties

  public int     Id
  {
   get {return id;}
   set {id = value;}
  }

  public string Filename                                               
  {
   get {return filename;}
   set {filename = value;}
  }

  public string FilenameUnique                                               
  {
   get {return filenameunique;}
   set {filenameunique = value;}
  }

  public byte[] PictureBytes                                               
  {
   get {return picturebytes;}
   set {picturebytes = value;}
  }

  public string MimeType                                               
  {
   get {return mimetype;}
   set {mimetype = value;}
  }

  public  bool   IsChecked
  {
    get {return ischecked;} 
    set {ischecked = value;}
  }

  /// <summary>
  /// Replaces PictureBytes with a new array of the same length and copies every byte into it; the
  /// caller keeps its own array. Null data throws at data.Length. A zero-length array gives an
  /// empty buffer.
  /// </summary>
  public void FillPictureBytes(byte[] data)
  {
   PictureBytes = new byte[data.Length]; 
   Array.Copy(data, PictureBytes, data.Length);
  }
  
  #endregion Properties
 }

 /// <summary>
 /// Holds one raw file as bytes, with a copy constructor that copies the buffer.
 /// </summary>
 [Serializable]
 public class FileData
 {
  #region Member

  private byte[] filebytes;

  #endregion

  #region Konstruktoren

  public FileData() { }

  /// <summary>
  /// A null that, or a source without bytes, returns right away and leaves FileBytes null, so the
  /// new object reports IsEmpty.
  /// </summary>
  public FileData(FileData that)
  {
   if ((that == null) || (that.FileBytes == null)) return;

   FillFileBytes(that.FileBytes);
  }

  #endregion

  #region Properties

  public byte[] FileBytes
  {
   get {return filebytes;} 
   set {filebytes = value;}
  }

  /// <summary>
  /// True only when no buffer is set. A zero-length array counts as not empty.
  /// </summary>
  public bool IsEmpty
  {
   get {return (filebytes == null);}
  }

  /// <summary>
  /// Same copying scheme as PictureData.FillPictureBytes: a new array, then Array.Copy of all
  /// bytes; null data throws.
  /// </summary>
  public void FillFileBytes(byte[] data)
  {
   FileBytes = new byte[data.Length]; 
   Array.Copy(data, FileBytes, data.Length);
  }
  
  #endregion
 }

 /// <summary>
 /// A titled block of text with a checkbox state. PRDDetail's copy constructor keeps only the
 /// checked modules.
 /// </summary>
 [Serializable]
 public class Textmodule
 {
  #region Member

  private string title;
  private string text;
  private bool   ischecked;

  #endregion

  #region Konstruktoren

  public Textmodule() {}

  /// <summary>
  /// Copies IsChecked too, so modules copied by PRDDetail's filtering constructor stay checked in
  /// the copy.
  /// </summary>
  public Textmodule(Textmodule that) 
  {
   Title     = that.Title;
   Text      = that.Text;
   IsChecked = that.IsChecked;
  }

  #endregion

  #region Properties

  public string Title {get {return title;} set {title = value;}}
  public string Text  {get {return text;}  set {text  = value;}}

  /// <summary>
  /// Reads the backing field. Both null and "" collapse the title element.
  /// </summary>
  public Visibility TitleVisibility
  {
   get
   {
    if (string.IsNullOrEmpty(title)) return Visibility.Collapsed;
    return                                  Visibility.Visible;
   }
  }

  public bool IsChecked
  {
    get {return ischecked;} 
    set {ischecked = value;}
  }
  #endregion

  #region CopyFrom

  /// <summary>
  /// Maps title and text from the web-service record. IsChecked is left as it is, so a new module
  /// stays unchecked. Always returns true; a null tm throws.
  /// </summary>
  public bool CopyFrom(DrareBex.PRIDALOR.PRDWebServer.textmodule tm)
  {
   Title = tm.title;
   Text  = tm.text;

   return true;
  }

  #endregion
 }

 /// <summary>
 /// Flat product summary built from a web-service prd record. It carries the info flags that tell
 /// which kinds of additional information exist, the supplier data and two catalogue links.
 /// </summary>
 public class PRDProdukt
 {
  #region Member

  private string   id;

  private bool     infoAddCAD;
  private bool     infoAddCatalog;
  private bool     infoAddCert;
  private bool     infoAddDescription;
  private bool     infoAddEcobau;
  private bool     infoAddMLV;
  private bool     infoAddMore;
  private bool     infoAddTextures;

  private string   name;

  /// <summary>
  /// Holds formatted position numbers such as "123" or "123.045", produced by CopyFrom from
  /// six-character raw codes.
  /// </summary>
  private String[] npkPos;

  private string   productDescription;
  private int      productPictureId;
  private byte[]   productPicture;
  private int      productPicturePreviewId;

  private string   supplierId;
  private string   supplierName;
  private int      supplierPictureId;
  private byte[]   supplierPicture;
  private int      supplierPicturePreviewId;

  private string   nameLink;
  private string   supplierLink;

  #endregion

 #region Properties

 public string   Id                       {get {return id;                      } set {id                       = value;}}

 public bool     InfoAddCAD               {get {return infoAddCAD;              } set {infoAddCAD               = value;}}
 public bool     InfoAddCatalog           {get {return infoAddCatalog;          } set {infoAddCatalog           = value;}}
 public bool     InfoAddCert              {get {return infoAddCert;             } set {infoAddCert              = value;}}
 public bool     InfoAddDescription       {get {return infoAddDescription;      } set {infoAddDescription       = value;}}
 public bool     InfoAddEcobau            {get {return infoAddEcobau;           } set {infoAddEcobau            = value;}}
 public bool     InfoAddMLV               {get {return infoAddMLV;              } set {infoAddMLV               = value;}}
 public bool     InfoAddMore              {get {return infoAddMore;             } set {infoAddMore              = value;}}
 public bool     InfoAddTextures          {get {return infoAddTextures;         } set {infoAddTextures          = value;}}

 public string   Name                     {get {return name;                    } set {name                     = value;}}

 public String[] NpkPos                   {get {return npkPos;                  } set {npkPos                   = value;}}

 public string   ProductDescription       {get {return productDescription;      } set {productDescription       = value;}}
 public int      ProductPictureId         {get {return productPictureId;        } set {productPictureId         = value;}}
 public byte[]   ProductPicture           {get {return productPicture;          } set {productPicture           = value;}}
 public int      ProductPicturePreviewId  {get {return productPicturePreviewId; } set {productPicturePreviewId  = value;}}

 public string   SupplierId               {get {return supplierId;               } set {supplierId               = value;}}
 public string   SupplierName             {get {return supplierName;             } set {supplierName             = value;}}
 public int      SupplierPictureId        {get {return supplierPictureId;        } set {supplierPictureId        = value;}}
 public byte[]   SupplierPicture          {get {return supplierPicture;          } set {supplierPicture          = value;}}
 public int      SupplierPicturePreviewId {get {return supplierPicturePreviewId; } set {supplierPicturePreviewId = value;}}

 public string   NameLink                 {get {return nameLink;                 } set {nameLink                 = value;}}
 public string   SupplierLink             {get {return supplierLink;             } set {supplierLink             = value;}}

  #endregion

 #region CopyFrom

 /// <summary>
 /// Copies id and name, reformats the position codes, then copies flags, picture ids and supplier
 /// data, and last builds the two links. The links must come after Id and SupplierId are set,
 /// because they read those properties. The picture byte arrays are not filled here. Always returns
 /// true.
 /// </summary>
 public bool CopyFrom(DrareBex.PRIDALOR.PRDWebServer.prd prd)
 {
  Id         = prd.id;
  Name       = prd.name;

  // A missing code array becomes an empty array, not null, so later readers can use Length without
  // a null check.
  if (prd.npkPos == null)
  {
   npkPos = new String[0];
  }
  else
  {
   
  npkPos = new String[prd.npkPos.Length];

   String mainNumber = "";
   String subNumber = "";

   // Each raw code must have at least six characters: the first three are the main number and the
   // next three the sub-number. A shorter code throws ArgumentOutOfRangeException; a null element
   // throws NullReferenceException.
   for (int idx = 0; idx< prd.npkPos.Length; idx++) 
   {
     mainNumber = prd.npkPos[idx].Substring(0,3);
     subNumber = prd.npkPos[idx].Substring(3,3);
     
     // A sub-number of "000" is dropped: "123000" becomes "123", while "123045" becomes "123.045".
     if(subNumber=="000")
     {
        npkPos[idx] = mainNumber;
     }
     else
     {
       npkPos[idx] = mainNumber+"."+subNumber; 
     }
   }
  }
  
  InfoAddCAD               = prd.infoAddCAD;
  InfoAddCatalog           = prd.infoAddCatalog;
  InfoAddCert              = prd.infoAddCert;
  InfoAddDescription       = prd.infoAddDescription;
  InfoAddEcobau            = prd.infoAddEcobau;
  InfoAddMLV               = prd.infoAddMLV;
  InfoAddMore              = prd.infoAddMore;
  InfoAddTextures          = prd.infoAddTextures;

  ProductDescription       = prd.productDescription;
  ProductPictureId         = prd.productPictureId;
  ProductPicturePreviewId  = prd.productPicturePreviewId;

  SupplierId               = prd.supplierId;
  SupplierName             = prd.supplierName;
  SupplierPictureId        = prd.supplierPictureId; 
  SupplierPicturePreviewId = prd.supplierPicturePreviewId;

  // Both links use the product or supplier id and the fixed language "de"; a null id is formatted
  // as an empty string.
  NameLink                 = String.Format("http://prd.catalog.example/product_detail/{0}?language={1}"  , Id        , "de");
  SupplierLink             = String.Format("http://prd.catalog.example/company_detail/{0}?language={1}" , SupplierId, "de");

  return true;
 }

 /// <summary>
 /// Takes over the detail's position numbers as a new array. If the detail is null or its array is
 /// null or empty, the existing NpkPos is left unchanged rather than cleared.
 /// </summary>
 public void CopyFrom(PRDDetail detail)
 {
  if ((detail != null) && (detail.NpkPos != null) && (detail.NpkPos.Length > 0)) 
  {
   NpkPos = new String[detail.NpkPos.Length];
   for (int i=0; i<detail.NpkPos.Length; i++) NpkPos[i] = detail.NpkPos[i];
  }
 }

 #endregion
 }

 /// <summary>
 /// Base for files tied to a position variant; VarNr and SortNr are plain strings with no checks.
 /// </summary>
 public class PosDatei
 {
  public string VarNr { get; set; }
  public string SortNr { get; set; }
 }

 public class PosBild : PosDatei
 {
  public PictureData PositionsBild { get; set; }
 }

 public class PosDokument : PosDatei
 {
  public Mediainfo PositionsDokument { get; set; }
 }

 /// <summary>
 /// Pictures and documents for a position. It derives from Kontextdatum, so it also has the ids and
 /// the file and link lists.
 /// </summary>
 [Serializable]
 public class PosDateien : Kontextdatum
 {
  #region Member

  private List<PictureData> posPictures  = new List<PictureData>();
  private List<Mediainfo>   posDocuments = new List<Mediainfo>();

  #endregion

  #region Konstruktoren

  public PosDateien() {}

  /// <summary>
  /// Copies each picture through PictureData's copy constructor, so the byte buffers are new, and
  /// each document through Mediainfo's copy constructor. The base part comes from the parameterless
  /// constructor, so the ids and the information file and link lists of that are not taken over.
  /// </summary>
  public PosDateien(PosDateien that)
  {
   foreach (PictureData pd in that.posPictures)
   {
    PictureData posPictureData = new PictureData(pd);
    posPictures.Add(posPictureData);
   }

   foreach (Mediainfo mi in that.posDocuments)
   {
    Mediainfo posDokument = new Mediainfo(mi);
    posDocuments.Add(posDokument);
   }
  }

  #endregion

  #region Properties

  public List<PictureData> PosPictures  {get {return posPictures;}  set {posPictures  = value;}}
  public List<Mediainfo>   PosDocuments {get {return posDocuments;} set {posDocuments = value;}}

  public Visibility PosPicturesVisibility
  {
   get
   {
    if (PosPictures.Count == 0) return Visibility.Collapsed;
    return                             Visibility.Visible;
   }
  }

  public Visibility PosDocumentsVisibility
  {
   get
   {
    if (PosDocuments.Count == 0) return Visibility.Collapsed;
    return                               Visibility.Visible;
   }
  }

  #endregion

  #region Clone

  /// <summary>
  /// Same result as the copy constructor, with the limits described there.
  /// </summary>
  public PosDateien Clone()
  {
   return new PosDateien(this);
  }

  #endregion
 }

 /// <summary>
 /// Full product detail: base data, supplier address, text modules, preview and full pictures, and
 /// five document lists. The Visibility properties drive which sections a view shows.
 /// </summary>
 [Serializable]
 public class PRDDetail : Kontextdatum
 {
  #region Member

  private string              id;
  private string              name;
  private string              description;
  private string              supplierId;
  private int                 supplierPictureId;
  private byte[]              supplierPicture;
  private int                 supplierPicturePreviewId;
  private byte[]              supplierPicturePreview;
  private string              supplierName;
  private string              supplierStreet;
  private string              supplierAddressline2;
  private string              supplierPostalcode;
  private string              supplierTown;
  private string              supplierTelefon;
  private string              supplierFax;
  private string              supplierEmail;
  private string              supplierWebsite;

  /// <summary>
  /// Every list starts empty, so the CopyFrom overloads can append with Add and the Visibility
  /// getters can read Count right away.
  /// </summary>
  private List<Textmodule>    textmodules      = new List<Textmodule>();

  private List<int>           prevPictures     = new List<int>();
  private List<byte[]>        prevPicturesBytes= new List<byte[]>();
  private List<PictureData>   fullPictures     = new List<PictureData>();

  private List<Mediainfo>     infoAddDescriptionList    = new List<Mediainfo>();
  private List<Mediainfo>     infoAddCADList            = new List<Mediainfo>();
  private List<Mediainfo>     infoAddMLVList            = new List<Mediainfo>();
  private List<Mediainfo>     infoAddMoreList           = new List<Mediainfo>();
  private List<Mediainfo>     infoAddCertList           = new List<Mediainfo>();

  private string[]            npkPos;

  /// <summary>
  /// True by default, so OderGleichwertigesProduktVisibility shows its element until something sets
  /// the flag to false.
  /// </summary>
  private bool                odergleichwertigesprodukt = true;

  private String              nameLink;
  private String              supplierLink;

  #endregion

  #region Konstruktoren

  public PRDDetail() { }

  /// <summary>
  /// Filtering copy: only Id, NpkPos, Name, SupplierName, SupplierPostalcode, SupplierTown and the
  /// flag are copied, and from each list only entries with IsChecked true are kept. The other
  /// supplier fields, Description, the preview lists, the links and the base ids and lists stay at
  /// their defaults.
  /// </summary>
  public PRDDetail(PRDDetail that) 
  {
   Id = that.Id;
   
   // An empty or null source array leaves NpkPos null in the copy.
   if ((that.NpkPos != null)  && (that.NpkPos.Length > 0))
   {
    NpkPos = new string[that.NpkPos.Length];
    for (int i=0; i<that.NpkPos.Length; i++) NpkPos[i] = that.NpkPos[i];
   }
  
   Name              = that.Name;
   SupplierName      = that.SupplierName;
   SupplierPostalcode= that.SupplierPostalcode;
   SupplierTown      = that.SupplierTown;

   // Only checked modules are copied, each through its copy constructor. For example, three source
   // modules with only the second checked give a one-element list.
   foreach (Textmodule tm in that.Textmodules)
   {
    if (tm.IsChecked == true) 
    {
     Textmodule textmodul = new Textmodule(tm);
     Textmodules.Add(textmodul);
    }
   }

   // Checked pictures get new byte buffers through PictureData's copy constructor.
   foreach (PictureData pd in that.FullPictures)
   {
    if (pd.IsChecked == true) 
    {
     PictureData posPictureData = new PictureData(pd);
     FullPictures.Add(posPictureData);
    }
   }

   // The five document lists are filtered the same way, by Mediainfo.IsChecked, and each entry
   // kept is copied through Mediainfo's copy constructor.
   foreach (Mediainfo ma in that.InfoAddCADList)
   {
    if (ma.IsChecked == true) 
    {
     Mediainfo posDokument = new Mediainfo(ma);
     InfoAddCADList.Add(posDokument);
    }
   }

   foreach (Mediainfo ma in that.InfoAddCertList)
   {
    if (ma.IsChecked == true) 
    {
     Mediainfo posDokument = new Mediainfo(ma);
     InfoAddCertList.Add(posDokument);
    }
   }

   foreach (Mediainfo ma in that.InfoAddDescriptionList)
   {
    if (ma.IsChecked == true) 
    {
     Mediainfo posDokument = new Mediainfo(ma);
     InfoAddDescriptionList.Add(posDokument);
    }
   }

   foreach (Mediainfo ma in that.InfoAddMLVList)
   {
    if (ma.IsChecked == true) 
    {
     Mediainfo posDokument = new Mediainfo(ma);
     InfoAddMLVList.Add(posDokument);
    }
   }

   foreach (Mediainfo ma in that.InfoAddMoreList)
   {
    if (ma.IsChecked == true) 
    {
     Mediainfo posDokument = new Mediainfo(ma);
     InfoAddMoreList.Add(posDokument);
    }
   }

   OderGleichwertigesProdukt = that.OderGleichwertigesProdukt;
  }

  #endregion

  #region Propterties

  public string            Id                        {get {return id;                       } set {id                        = value;}}
  public string            Name                      {get {return name;                     } set {name                      = value;}}
  public string            Description               {get {return description;              } set {description               = value;}}
  public string            SupplierId                {get {return supplierId;               } set {supplierId                = value;}}
  public int               SupplierPictureId         {get {return supplierPictureId;        } set {supplierPictureId         = value;}}
  public byte[]            SupplierPicture           {get {return supplierPicture;          } set {supplierPicture           = value;}}
  public int               SupplierPicturePreviewId  {get {return supplierPicturePreviewId; } set {supplierPicturePreviewId  = value;}}
  public byte[]            SupplierPicturePreview    {get {return supplierPicturePreview;   } set {supplierPicturePreview    = value;}}
  public string            SupplierName              {get {return supplierName;             } set {supplierName              = value;}}
  public string            SupplierStreet            {get {return supplierStreet;           } set {supplierStreet            = value;}}
  public string            SupplierAddressline2      {get {return supplierAddressline2;     } set {supplierAddressline2      = value;}}
  public string            SupplierPostalcode        {get {return supplierPostalcode;       } set {supplierPostalcode        = value;}}
  public string            SupplierTown              {get {return supplierTown;             } set {supplierTown              = value;}}
  public string            SupplierTelefon           {get {return supplierTelefon;          } set {supplierTelefon           = value;}}
  public string            SupplierFax               {get {return supplierFax;              } set {supplierFax               = value;}}
  public string            SupplierEmail             {get {return supplierEmail;            } set {supplierEmail             = value;}}
  public string            SupplierWebsite           {get {return supplierWebsite;          } set {supplierWebsite           = value;}}
  public List<Textmodule>  Textmodules               {get {return textmodules;              } set {textmodules               = value;}}

  public List<int>         PrevPictures              {get {return prevPictures;             } set {prevPictures              = value;}}
  public List<byte[]>      PrevPicturesBytes         {get {return prevPicturesBytes;        } set {prevPicturesBytes         = value;}}
  public List<PictureData> FullPictures              {get {return fullPictures;             } set {fullPictures              = value;}}

  public List<Mediainfo>   InfoAddDescriptionList    {get {return infoAddDescriptionList;   } set {infoAddDescriptionList    = value;}}
  public List<Mediainfo>   InfoAddCADList            {get {return infoAddCADList;           } set {infoAddCADList            = value;}}
  public List<Mediainfo>   InfoAddMLVList            {get {return infoAddMLVList;           } set {infoAddMLVList            = value;}}
  public List<Mediainfo>   InfoAddMoreList           {get {return infoAddMoreList;          } set {infoAddMoreList           = value;}}
  public List<Mediainfo>   InfoAddCertList           {get {return infoAddCertList;          } set {infoAddCertList           = value;}}

  public bool              OderGleichwertigesProdukt {get {return odergleichwertigesprodukt;} set {odergleichwertigesprodukt = value;}}

  public String[]          NpkPos                    {get {return npkPos;                   } set {npkPos                    = value;}}

  public Visibility DescriptionVisibility
  {
   get
   {
    if (string.IsNullOrEmpty(description)) return Visibility.Collapsed;
    return                                       Visibility.Visible;
   }
  }

  public Visibility SupplierAddressline2Visibility
  {
   get
   {
    if (string.IsNullOrEmpty(supplierAddressline2)) return Visibility.Collapsed;
    return                                                Visibility.Visible;
   }
  }

  public Visibility TextmodudulesVisibility
  {
   get
   {
    if (Textmodules.Count == 0) return Visibility.Collapsed;
    return                           Visibility.Visible;
   }
  }

  public Visibility PicturesVisibility
  {
   get
   {
    if (FullPictures.Count == 0) return Visibility.Collapsed;
    return                              Visibility.Visible;
   }
  }

  /// <summary>
  /// Six fixed slots, one per picture place in the view: slot i is Visible when picture i exists.
  /// With 2 pictures the array is Visible, Visible, then four Collapsed; with 6 or more, all six
  /// are Visible. A new array is built on every read.
  /// </summary>
  public Visibility[] PictureVisibility
  {
   get
   {
    int len = 6;
    Visibility[] visibility = new Visibility[len];
    for (int i=0; i<len; i++) 
    {
     if (i >= FullPictures.Count) visibility[i] = Visibility.Collapsed;
     else                         visibility[i] = Visibility.Visible;
    }
    return visibility;
   }
  }

  /// <summary>
  /// Visible when at least one of the five document lists has entries, checked in the order shown;
  /// Collapsed only when all five are empty.
  /// </summary>
  public Visibility InfoAddListVisibility
  {
   get
   {
    if (InfoAddDescriptionList.Count > 0) return Visibility.Visible;
    if (InfoAddCADList.Count         > 0) return Visibility.Visible;
    if (InfoAddMLVList.Count         > 0) return Visibility.Visible;
    if (InfoAddMoreList.Count        > 0) return Visibility.Visible;
    if (InfoAddCertList.Count        > 0) return Visibility.Visible;
    return Visibility.Collapsed;
   }
  }

  public Visibility InfoAddDescriptionListVisibility
  {
   get
   {
    if (InfoAddDescriptionList.Count == 0) return Visibility.Collapsed;
    return                                       Visibility.Visible;
   }
  }

  public Visibility InfoAddCADListVisibility
  {
   get
   {
    if (InfoAddCADList.Count == 0) return Visibility.Collapsed;
    return                               Visibility.Visible;
   }
  }

  public Visibility InfoAddMLVListVisibility
  {
   get
   {
    if (InfoAddMLVList.Count == 0) return Visibility.Collapsed;
    return                               Visibility.Visible;
   }
  }

  public Visibility InfoAddMoreListVisibility
  {
   get
   {
    if (InfoAddMoreList.Count == 0) return Visibility.Collapsed;
    return                                Visibility.Visible;
   }
  }

  public Visibility InfoAddCertListVisibility
  {
   get
   {
    if (InfoAddCertList.Count == 0) return Visibility.Collapsed;
    return                                Visibility.Visible;
   }
  }

  /// <summary>
  /// Follows the flag directly: true shows the element and false collapses it.
  /// </summary>
  public Visibility OderGleichwertigesProduktVisibility
  {
   get
   {
    if (OderGleichwertigesProdukt) return Visibility.Visible;
    return                                Visibility.Collapsed;
   }
  }

  public String NameLink 
  {
   get {return nameLink;}
   set {nameLink = value;}     
  }

  public String SupplierLink 
  {
   get {return supplierLink;}
   set {supplierLink = value;}     
  }

  #endregion

  #region CopyFrom

  /// <summary>
  /// Same rule as PRDProdukt.CopyFrom(PRDDetail): the position numbers are copied into a new array
  /// only when the product has a non-empty array, and an existing NpkPos otherwise stays as it is.
  /// </summary>
  public void CopyFrom(PRDProdukt produkt)
  {
   if ((produkt != null) && (produkt.NpkPos != null) && (produkt.NpkPos.Length > 0)) 
   {
    NpkPos = new string[produkt.NpkPos.Length];
    for (int i=0; i<produkt.NpkPos.Length; i++) NpkPos[i] = produkt.NpkPos[i];
   }
  }

  /// <summary>
  /// Fills this object from a web-service detail record, one section per flag. The lists are
  /// appended to and never cleared, so a second call with the same flag adds the items again.
  /// Always returns true; a null det throws when the first set flag reads from it.
  /// </summary>
  public bool CopyFrom(DrareBex.PRIDALOR.PRDWebServer.prdDetail det, bool bBaseInfo, bool bSupplierInfo, bool bTextModules, bool bPictures, bool bDocuments)
  {
   if (bBaseInfo == true)
   { 
    Id          = det.id;
    Name        = det.name;
    Description = det.description;
   }

   if (bSupplierInfo == true)
   {
    SupplierId               = det.supplierId;
    SupplierPictureId        = det.supplierPictureId;
    SupplierPicturePreviewId = det.supplierPicturePreviewId;

    SupplierName             = det.supplierName;
    SupplierStreet           = det.supplierStreet;
    SupplierAddressline2     = det.supplierAddressline2;
    SupplierPostalcode       = det.supplierPostalcode;
    SupplierTown             = det.supplierTown;
    SupplierTelefon          = det.supplierTelefon;
    SupplierFax              = det.supplierFax;
    SupplierEmail            = det.supplierEmail;
    SupplierWebsite          = det.supplierWebsite;
   }

   // Each service module becomes a new unchecked Textmodule through Textmodule.CopyFrom.
   if ((bTextModules == true) && (det.textmodules != null))
   {
    foreach (DrareBex.PRIDALOR.PRDWebServer.textmodule tm in det.textmodules)
    {
     Textmodule textmodule = new Textmodule();     
     textmodule.CopyFrom(tm);
     Textmodules.Add(textmodule);
    }
   }

   if (bPictures == true) 
   {
    if (det.prevPictures != null)
    {
     foreach (int pid in det.prevPictures) 
     {
      PrevPictures.Add(pid);
     }
    }

    // Only ids come from the service here. Each PictureData gets just its Id, and its bytes, names
    // and MIME type stay null.
    if (det.pictures != null) 
    {
     foreach (int pid in det.pictures) 
     {
      PictureData pictureData = new PictureData();
      pictureData.Id = pid;
      FullPictures.Add(pictureData);
     }
    }
   }

   // The five document lists are mapped the same way, each guarded on its own against a null
   // source list.
   if (bDocuments == true)
   {
    if (det.infoAddDescriptionList != null)
    {
     foreach (DrareBex.PRIDALOR.PRDWebServer.mediaInfo mi in det.infoAddDescriptionList)
     {
      Mediainfo mediainfo = new Mediainfo();     
      mediainfo.CopyFrom(mi);
      InfoAddDescriptionList.Add(mediainfo);
     }
    }

    if (det.infoAddCADList != null)
    {
     foreach (DrareBex.PRIDALOR.PRDWebServer.mediaInfo mi in det.infoAddCADList)
     {
      Mediainfo mediainfo = new Mediainfo();     
      mediainfo.CopyFrom(mi);
      InfoAddCADList.Add(mediainfo);
     }
    }

    if (det.infoAddMLVList != null)
    {
     foreach (DrareBex.PRIDALOR.PRDWebServer.mediaInfo mi in det.infoAddMLVList)
     {
      Mediainfo mediainfo = new Mediainfo();     
      mediainfo.CopyFrom(mi);
      InfoAddMLVList.Add(mediainfo);
     }
    }

    if (det.infoAddMoreList != null)
    {
     foreach (DrareBex.PRIDALOR.PRDWebServer.mediaInfo mi in det.infoAddMoreList)
     {
      Mediainfo mediainfo = new Mediainfo();     
      mediainfo.CopyFrom(mi);
      InfoAddMoreList.Add(mediainfo);
     }
    }

    if (det.infoAddCertList != null)
    {
     foreach (DrareBex.PRIDALOR.PRDWebServer.mediaInfo mi in det.infoAddCertList)
     {
      Mediainfo mediainfo = new Mediainfo();     
      mediainfo.CopyFrom(mi);
      InfoAddCertList.Add(mediainfo);
     }
    }
   }

   // Links are built only with the base info. SupplierLink reads the current SupplierId, which may
   // come from an earlier call or be null when bSupplierInfo was false. A null id is formatted as
   // an empty string.
   if (bBaseInfo == true) 
   {
    NameLink     = String.Format("http://prd.catalog.example/product_detail/{0}?language={1}"  , Id        , "de");
    SupplierLink = String.Format("http://prd.catalog.example/company_detail/{0}?language={1}" , SupplierId, "de");
   }

   return true;
  }

  #endregion

  #region Clone

  /// <summary>
  /// Returns the filtered copy of the copy constructor, so unchecked list entries and most supplier
  /// fields are not carried over.
  /// </summary>
  public PRDDetail Clone()
  {
   return new PRDDetail(this);
  }

  #endregion

  #region CopyFrom

  /// <summary>
  /// Same section flags and append behaviour as the web-service overload, but the source is another
  /// PRDDetail. Its private fields are read directly. Unlike the copy constructor, every list entry
  /// is copied whatever its IsChecked state. Pictures and documents go through their copy
  /// constructors.
  /// </summary>
  public bool CopyFrom(PRDDetail det, bool bBaseInfo, bool bSupplierInfo, bool bTextModules, bool bPictures, bool bDocuments)
  {
   if (bBaseInfo == true)
   { 
    Id          = det.id;
    Name        = det.name;
    Description = det.description;
   }

   if (bSupplierInfo == true)
   {
    SupplierId               = det.supplierId;
    SupplierPictureId        = det.supplierPictureId;
    SupplierPicturePreviewId = det.supplierPicturePreviewId;

    SupplierName             = det.supplierName;
    SupplierStreet           = det.supplierStreet;
    SupplierAddressline2     = det.supplierAddressline2;
    SupplierPostalcode       = det.supplierPostalcode;
    SupplierTown             = det.supplierTown;
    SupplierTelefon          = det.supplierTelefon;
    SupplierFax              = det.supplierFax;
    SupplierEmail            = det.supplierEmail;
    SupplierWebsite          = det.supplierWebsite;
   }

   if ((bTextModules == true) && (det.textmodules != null))
   {
    foreach (Textmodule tm in det.textmodules)
    {
     Textmodule textmodule = new Textmodule(tm);     
     Textmodules.Add(textmodule);
    }
   }

   if (bPictures == true) 
   {
    if (det.prevPictures != null)
    {
     foreach (int pid in det.prevPictures) 
     {
      PrevPictures.Add(pid);
     }
    }

    if (det.FullPictures != null) 
    {
     // PictureData's copy constructor already carries Id and gives each copy its own byte buffer.
     foreach (PictureData pd in det.FullPictures) 
     {
      PictureData pictureData = new PictureData(pd);
      pictureData.Id = pd.Id;
      FullPictures.Add(pictureData);
     }
    }
   }

   if (bDocuments == true)
   {
    if (det.infoAddDescriptionList != null)
    {
     foreach (Mediainfo mi in det.infoAddDescriptionList)
     {
      Mediainfo mediainfo = new Mediainfo(mi);     
      InfoAddDescriptionList.Add(mediainfo);
     }
    }

    if (det.infoAddCADList != null)
    {
     foreach (Mediainfo mi in det.infoAddCADList)
     {
      Mediainfo mediainfo = new Mediainfo(mi);     
      InfoAddCADList.Add(mediainfo);
     }
    }

    if (det.infoAddMLVList != null)
    {
     foreach (Mediainfo mi in det.infoAddMLVList)
     {
      Mediainfo mediainfo = new Mediainfo(mi);     
      InfoAddMLVList.Add(mediainfo);
     }
    }

    if (det.infoAddMoreList != null)
    {
     foreach (Mediainfo mi in det.infoAddMoreList)
     {
      Mediainfo mediainfo = new Mediainfo(mi);     
      InfoAddMoreList.Add(mediainfo);
     }
    }

    if (det.infoAddCertList != null)
    {
     foreach (Mediainfo mi in det.infoAddCertList)
     {
      Mediainfo mediainfo = new Mediainfo(mi);     
      InfoAddCertList.Add(mediainfo);
     }
    }
   }

   // As in the other overload, the links depend on Id and on whatever SupplierId holds at this
   // point.
   if (bBaseInfo == true) 
   {
    NameLink     = String.Format("http://prd.catalog.example/product_detail/{0}?language={1}"  , Id, "de");
    SupplierLink = String.Format("http://prd.catalog.example/company_detail/{0}?language={1}" , SupplierId, "de");
   }

   return true;
  }
  #endregion
 }

 /// <summary>
 /// A catalogue entry for a position: a mark, a quantity, three variable texts and a list of
 /// products, on top of the context data in the base class.
 /// </summary>
 public class PRDEintrag : Kontextdatum 
 {
  #region Member

  private List<PRDProdukt> produkte = new List<PRDProdukt>();
  /// <summary>
  /// Public field and also wrapped by the Mark property; both read and write the same value.
  /// </summary>
  public  string           mark;
  private int              prdQuantity;


  private string            varText1;
  private string            varText2;
  private string            varText3;

  #endregion

  #region Konstruktoren

  public PRDEintrag() {}

  /// <summary>
  /// base(that) copies the ids and the information file and link lists; after that only Mark is
  /// copied. Produkte, PrdQuantity and the three variable texts keep their default values: an empty
  /// list, 0 and null.
  /// </summary>
  public PRDEintrag(PRDEintrag that) : base(that)
  {
   Mark             = that.Mark;
  }

  #endregion

  #region Clone

  /// <summary>
  /// Gives the partial copy of the copy constructor, with no products or quantity.
  /// </summary>
  public PRDEintrag Clone()
  {
   return new PRDEintrag(this);
  }

  #endregion

  #region Properties

  public string           Mark            {get {return mark;            } set {mark            = value;}}
  public int              PrdQuantity     {get {return prdQuantity;     } set {prdQuantity     = value;}}

  public string            VarText1            {get {return varText1;            } set {varText1            = value;}}
  public string            VarText2            {get {return varText2;            } set {varText2            = value;}}
  public string            VarText3            {get {return varText3;            } set {varText3            = value;}}

  public List<PRDProdukt> Produkte        {get {return produkte;        } set {produkte        = value;}}

  #endregion
 }
}
