/*
 * Holds one FEFactura row and its FEReferencia lines as private fields named
 * gxTv_<class>_<column>. facturaelectronica_bc and the XML methods of GxUserType find these fields
 * by reflection, so renaming one breaks that mapping. The gxTpr properties give typed access to
 * some columns. The _SetNull methods pair an empty value with an _N flag of 1 so that a save binds
 * NULL. Load, Save, Success and GetMessages all go through the one facturaelectronica_bc that each
 * document creates, so a document's messages are its own.
 */
using System;
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Web;
namespace GeneXus.Programs
{
   // Business component FacturaElectronica: a row of FEFactura and its lines of FEReferencia.
   public class SdtFacturaElectronica : GxUserType
   {
      public SdtFacturaElectronica( IGxContext context )
      {
         this.context = context;
         bc = new facturaelectronica_bc(context);
      }

      /// <summary>
      /// Fills this object in place; when no row matches, the fields keep their values and the
      /// message list holds the not-found message.
      /// </summary>
      public void Load( long AV1EmpresaId, DateTime AV2FEFechaAlta, long AV3FECabId ) => bc.Load(this, AV1EmpresaId, AV2FEFechaAlta, AV3FECabId);
      public void Save( ) => bc.Save(this);
      /// <summary>
      /// True when the last Load or Save left no message; before either call the list is empty, so
      /// it is also true then.
      /// </summary>
      public bool Success( ) => bc.GetMessages().Count == 0;
      public msglist GetMessages( ) => bc.GetMessages();

      public DateTime gxTpr_Fefechaalta { get => gxTv_SdtFacturaElectronica_Fefechaalta; set => gxTv_SdtFacturaElectronica_Fefechaalta = value; }
      public long gxTpr_Fecabid { get => gxTv_SdtFacturaElectronica_Fecabid; set => gxTv_SdtFacturaElectronica_Fecabid = value; }
      public short gxTpr_Feiddoctipocfe { get => gxTv_SdtFacturaElectronica_Feiddoctipocfe; set => gxTv_SdtFacturaElectronica_Feiddoctipocfe = value; }
      /// <summary>
      /// Read-only here: the value changes only through Load, FromXml or the SetNull method below.
      /// </summary>
      public string gxTpr_Feiddocserie => gxTv_SdtFacturaElectronica_Feiddocserie;
      public int gxTpr_Feiddocnro => gxTv_SdtFacturaElectronica_Feiddocnro;
      public short gxTpr_Feiddocoriginaltipocfe { get => gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe; set => gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe = value; }
      public string gxTpr_Feiddocoriginalserie { get => gxTv_SdtFacturaElectronica_Feiddocoriginalserie; set => gxTv_SdtFacturaElectronica_Feiddocoriginalserie = value; }
      public int gxTpr_Feiddocoriginalnro { get => gxTv_SdtFacturaElectronica_Feiddocoriginalnro; set => gxTv_SdtFacturaElectronica_Feiddocoriginalnro = value; }
      public DateTime gxTpr_Feiddocfchemis { get => gxTv_SdtFacturaElectronica_Feiddocfchemis; set => gxTv_SdtFacturaElectronica_Feiddocfchemis = value; }
      public string gxTpr_Fecabestadofactura { get => gxTv_SdtFacturaElectronica_Fecabestadofactura; set => gxTv_SdtFacturaElectronica_Fecabestadofactura = value; }
      public short gxTpr_Fecabaptaresumen { get => gxTv_SdtFacturaElectronica_Fecabaptaresumen; set => gxTv_SdtFacturaElectronica_Fecabaptaresumen = value; }
      public bool gxTpr_Fefacturaenuso { get => gxTv_SdtFacturaElectronica_Fefacturaenuso; set => gxTv_SdtFacturaElectronica_Fefacturaenuso = value; }
      public string gxTpr_Fefacturaidunico { get => gxTv_SdtFacturaElectronica_Fefacturaidunico; set => gxTv_SdtFacturaElectronica_Fefacturaidunico = value; }
      /// <summary>
      /// Returns the collection itself, so lines added to it are the ones Save inserts, in list
      /// order.
      /// </summary>
      public GXBCLevelCollection<SdtFacturaElectronica_Referencia> gxTpr_Referencia => gxTv_SdtFacturaElectronica_Referencia;

      /// <summary>
      /// Empties the value and sets _N to 1, which makes Save bind NULL; nothing in this class sets
      /// _N back to 0 except a Load.
      /// </summary>
      public void gxTv_SdtFacturaElectronica_Feiddocserie_SetNull( ) { gxTv_SdtFacturaElectronica_Feiddocserie = ""; gxTv_SdtFacturaElectronica_Feiddocserie_N = 1; }
      public void gxTv_SdtFacturaElectronica_Feiddocnro_SetNull( ) { gxTv_SdtFacturaElectronica_Feiddocnro = 0; gxTv_SdtFacturaElectronica_Feiddocnro_N = 1; }
      public void gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_SetNull( ) { gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre = ""; gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_N = 1; }
      public void gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_SetNull( ) { gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda = ""; gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_N = 1; }
      /// <summary>
      /// A date's empty value is DateTime.MinValue; the _N flag, not the value, decides whether
      /// NULL is written.
      /// </summary>
      public void gxTv_SdtFacturaElectronica_Fecabfecharesumen_SetNull( ) { gxTv_SdtFacturaElectronica_Fecabfecharesumen = DateTime.MinValue; gxTv_SdtFacturaElectronica_Fecabfecharesumen_N = 1; }

      /// <summary>
      /// No public property sets the company; it arrives only through Load or FromXml.
      /// </summary>
      private long gxTv_SdtFacturaElectronica_Empresaid ;
      private DateTime gxTv_SdtFacturaElectronica_Fefechaalta ;
      private long gxTv_SdtFacturaElectronica_Fecabid ;
      /// <summary>
      /// A column with no _N field reads NULL as the type's default and saves that default back,
      /// not NULL. The exception is a string left at null, which binds NULL.
      /// </summary>
      private short gxTv_SdtFacturaElectronica_Feiddoctipocfe ;
      private string gxTv_SdtFacturaElectronica_Feiddocserie ;
      private short gxTv_SdtFacturaElectronica_Feiddocserie_N ;
      private int gxTv_SdtFacturaElectronica_Feiddocnro ;
      private short gxTv_SdtFacturaElectronica_Feiddocnro_N ;
      private short gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe ;
      private string gxTv_SdtFacturaElectronica_Feiddocoriginalserie ;
      private int gxTv_SdtFacturaElectronica_Feiddocoriginalnro ;
      private DateTime gxTv_SdtFacturaElectronica_Feiddocfchemis ;
      private string gxTv_SdtFacturaElectronica_Fecabestadofactura ;
      private string gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre ;
      private short gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_N ;
      private string gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda ;
      private short gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_N ;
      private short gxTv_SdtFacturaElectronica_Fecabaptaresumen ;
      private DateTime gxTv_SdtFacturaElectronica_Fecabfecharesumen ;
      private short gxTv_SdtFacturaElectronica_Fecabfecharesumen_N ;
      private bool gxTv_SdtFacturaElectronica_Fefacturaenuso ;
      private string gxTv_SdtFacturaElectronica_Fefacturaidunico ;
      /// <summary>
      /// Load sets this to "UPD"; ToXml without state leaves it out.
      /// </summary>
      private string gxTv_SdtFacturaElectronica_Mode ;
      /// <summary>
      /// Created empty along with the document; Load appends rows to it without clearing it first.
      /// </summary>
      private GXBCLevelCollection<SdtFacturaElectronica_Referencia> gxTv_SdtFacturaElectronica_Referencia = new GXBCLevelCollection<SdtFacturaElectronica_Referencia>() ;
      private facturaelectronica_bc bc ;
   }

   // A line of FEReferencia; its document's key is the document's.
   public class SdtFacturaElectronica_Referencia : GxUserType
   {
      /// <summary>
      /// Load and FromXml both create lines through this constructor, FromXml by reflection with
      /// the parent's context, so it must keep taking a single IGxContext.
      /// </summary>
      public SdtFacturaElectronica_Referencia( IGxContext context )
      {
         this.context = context;
      }

      /// <summary>
      /// Lines hold no key fields of their own; Save puts the document's key in front of these
      /// columns.
      /// </summary>
      public short gxTpr_Refnrolinref { get => gxTv_SdtFacturaElectronica_Referencia_Refnrolinref; set => gxTv_SdtFacturaElectronica_Referencia_Refnrolinref = value; }
      public short gxTpr_Refindglobal { get => gxTv_SdtFacturaElectronica_Referencia_Refindglobal; set => gxTv_SdtFacturaElectronica_Referencia_Refindglobal = value; }
      public string gxTpr_Refrazonref { get => gxTv_SdtFacturaElectronica_Referencia_Refrazonref; set => gxTv_SdtFacturaElectronica_Referencia_Refrazonref = value; }

      /// <summary>
      /// Leaves the value at 0 and sets _N to 1; the flag stays set until a Load overwrites it.
      /// </summary>
      public void gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_SetNull( ) { gxTv_SdtFacturaElectronica_Referencia_Reftpodocref = 0; gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_N = 1; }
      public void gxTv_SdtFacturaElectronica_Referencia_Refserie_SetNull( ) { gxTv_SdtFacturaElectronica_Referencia_Refserie = ""; gxTv_SdtFacturaElectronica_Referencia_Refserie_N = 1; }
      public void gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_SetNull( ) { gxTv_SdtFacturaElectronica_Referencia_Refnrocferef = 0; gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_N = 1; }
      public void gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_SetNull( ) { gxTv_SdtFacturaElectronica_Referencia_Reffechacferef = DateTime.MinValue; gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_N = 1; }

      private short gxTv_SdtFacturaElectronica_Referencia_Refnrolinref ;
      private short gxTv_SdtFacturaElectronica_Referencia_Refindglobal ;
      private short gxTv_SdtFacturaElectronica_Referencia_Reftpodocref ;
      private short gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_N ;
      private string gxTv_SdtFacturaElectronica_Referencia_Refserie ;
      private short gxTv_SdtFacturaElectronica_Referencia_Refserie_N ;
      private int gxTv_SdtFacturaElectronica_Referencia_Refnrocferef ;
      private short gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_N ;
      private string gxTv_SdtFacturaElectronica_Referencia_Refrazonref ;
      private DateTime gxTv_SdtFacturaElectronica_Referencia_Reffechacferef ;
      private short gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_N ;
      /// <summary>
      /// Set to "UPD" for each line that Load reads.
      /// </summary>
      private string gxTv_SdtFacturaElectronica_Referencia_Mode ;
   }
}
