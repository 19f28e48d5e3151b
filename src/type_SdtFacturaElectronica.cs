using System;
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Web;
namespace GeneXus.Programs
{
   /// <summary>
   /// Business component FacturaElectronica: a row of FEFactura and its lines of FEReferencia.
   /// Load and Save go through facturaelectronica_bc.
   /// </summary>
   public class SdtFacturaElectronica : GxUserType
   {
      public SdtFacturaElectronica( IGxContext context )
      {
         this.context = context;
         bc = new facturaelectronica_bc(context);
      }

      public void Load( long AV1EmpresaId, DateTime AV2FEFechaAlta, long AV3FECabId )
      {
         bc.Load(this, AV1EmpresaId, AV2FEFechaAlta, AV3FECabId);
      }

      public void Save( )
      {
         bc.Save(this);
      }

      public bool Success( )
      {
         return bc.GetMessages().Count == 0;
      }

      public msglist GetMessages( )
      {
         return bc.GetMessages();
      }

      public DateTime gxTpr_Fefechaalta { get { return gxTv_SdtFacturaElectronica_Fefechaalta; } set { gxTv_SdtFacturaElectronica_Fefechaalta = value; } }
      public long gxTpr_Fecabid { get { return gxTv_SdtFacturaElectronica_Fecabid; } set { gxTv_SdtFacturaElectronica_Fecabid = value; } }
      public short gxTpr_Feiddoctipocfe { get { return gxTv_SdtFacturaElectronica_Feiddoctipocfe; } set { gxTv_SdtFacturaElectronica_Feiddoctipocfe = value; } }
      public string gxTpr_Feiddocserie { get { return gxTv_SdtFacturaElectronica_Feiddocserie; } }
      public int gxTpr_Feiddocnro { get { return gxTv_SdtFacturaElectronica_Feiddocnro; } }
      public short gxTpr_Feiddocoriginaltipocfe { get { return gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe; } set { gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe = value; } }
      public string gxTpr_Feiddocoriginalserie { get { return gxTv_SdtFacturaElectronica_Feiddocoriginalserie; } set { gxTv_SdtFacturaElectronica_Feiddocoriginalserie = value; } }
      public short gxTpr_Feiddocoriginalnro { get { return gxTv_SdtFacturaElectronica_Feiddocoriginalnro; } set { gxTv_SdtFacturaElectronica_Feiddocoriginalnro = value; } }
      public DateTime gxTpr_Feiddocfchemis { get { return gxTv_SdtFacturaElectronica_Feiddocfchemis; } set { gxTv_SdtFacturaElectronica_Feiddocfchemis = value; } }
      public string gxTpr_Fecabestadofactura { get { return gxTv_SdtFacturaElectronica_Fecabestadofactura; } set { gxTv_SdtFacturaElectronica_Fecabestadofactura = value; } }
      public short gxTpr_Fecabaptaresumen { get { return gxTv_SdtFacturaElectronica_Fecabaptaresumen; } set { gxTv_SdtFacturaElectronica_Fecabaptaresumen = value; } }
      public bool gxTpr_Fefacturaenuso { get { return gxTv_SdtFacturaElectronica_Fefacturaenuso; } set { gxTv_SdtFacturaElectronica_Fefacturaenuso = value; } }
      public string gxTpr_Fefacturaidunico { get { return gxTv_SdtFacturaElectronica_Fefacturaidunico; } set { gxTv_SdtFacturaElectronica_Fefacturaidunico = value; } }
      public GXBCLevelCollection<SdtFacturaElectronica_Referencia> gxTpr_Referencia { get { return gxTv_SdtFacturaElectronica_Referencia; } }

      public void gxTv_SdtFacturaElectronica_Feiddocserie_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Feiddocserie = "";
         gxTv_SdtFacturaElectronica_Feiddocserie_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Feiddocnro_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Feiddocnro = 0;
         gxTv_SdtFacturaElectronica_Feiddocnro_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre = "";
         gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda = "";
         gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Fecabfecharesumen_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Fecabfecharesumen = DateTime.MinValue;
         gxTv_SdtFacturaElectronica_Fecabfecharesumen_N = 1;
      }

      protected long gxTv_SdtFacturaElectronica_Empresaid ;
      protected DateTime gxTv_SdtFacturaElectronica_Fefechaalta ;
      protected long gxTv_SdtFacturaElectronica_Fecabid ;
      protected short gxTv_SdtFacturaElectronica_Feiddoctipocfe ;
      protected string gxTv_SdtFacturaElectronica_Feiddocserie = "" ;
      protected short gxTv_SdtFacturaElectronica_Feiddocserie_N ;
      protected int gxTv_SdtFacturaElectronica_Feiddocnro ;
      protected short gxTv_SdtFacturaElectronica_Feiddocnro_N ;
      protected short gxTv_SdtFacturaElectronica_Feiddocoriginaltipocfe ;
      protected string gxTv_SdtFacturaElectronica_Feiddocoriginalserie = "" ;
      protected short gxTv_SdtFacturaElectronica_Feiddocoriginalnro ;
      protected DateTime gxTv_SdtFacturaElectronica_Feiddocfchemis ;
      protected string gxTv_SdtFacturaElectronica_Fecabestadofactura = "" ;
      protected string gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre = "" ;
      protected short gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_N ;
      protected string gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda = "" ;
      protected short gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_N ;
      protected short gxTv_SdtFacturaElectronica_Fecabaptaresumen ;
      protected DateTime gxTv_SdtFacturaElectronica_Fecabfecharesumen ;
      protected short gxTv_SdtFacturaElectronica_Fecabfecharesumen_N ;
      protected bool gxTv_SdtFacturaElectronica_Fefacturaenuso ;
      protected string gxTv_SdtFacturaElectronica_Fefacturaidunico = "" ;
      protected string gxTv_SdtFacturaElectronica_Mode = "" ;
      protected GXBCLevelCollection<SdtFacturaElectronica_Referencia> gxTv_SdtFacturaElectronica_Referencia = new GXBCLevelCollection<SdtFacturaElectronica_Referencia>() ;
      private facturaelectronica_bc bc ;
   }

   /// <summary>
   /// A line of FEReferencia within SdtFacturaElectronica; the document's key is the document's.
   /// </summary>
   public class SdtFacturaElectronica_Referencia : GxUserType
   {
      public SdtFacturaElectronica_Referencia( IGxContext context )
      {
         this.context = context;
      }

      public short gxTpr_Refnrolinref { get { return gxTv_SdtFacturaElectronica_Referencia_Refnrolinref; } set { gxTv_SdtFacturaElectronica_Referencia_Refnrolinref = value; } }
      public short gxTpr_Refindglobal { get { return gxTv_SdtFacturaElectronica_Referencia_Refindglobal; } set { gxTv_SdtFacturaElectronica_Referencia_Refindglobal = value; } }
      public string gxTpr_Refrazonref { get { return gxTv_SdtFacturaElectronica_Referencia_Refrazonref; } set { gxTv_SdtFacturaElectronica_Referencia_Refrazonref = value; } }

      public void gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Referencia_Reftpodocref = 0;
         gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Referencia_Refserie_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Referencia_Refserie = "";
         gxTv_SdtFacturaElectronica_Referencia_Refserie_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Referencia_Refnrocferef = 0;
         gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_N = 1;
      }

      public void gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_SetNull( )
      {
         gxTv_SdtFacturaElectronica_Referencia_Reffechacferef = DateTime.MinValue;
         gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_N = 1;
      }

      protected short gxTv_SdtFacturaElectronica_Referencia_Refnrolinref ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Refindglobal ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Reftpodocref ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_N ;
      protected string gxTv_SdtFacturaElectronica_Referencia_Refserie = "" ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Refserie_N ;
      protected int gxTv_SdtFacturaElectronica_Referencia_Refnrocferef ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_N ;
      protected string gxTv_SdtFacturaElectronica_Referencia_Refrazonref = "" ;
      protected DateTime gxTv_SdtFacturaElectronica_Referencia_Reffechacferef ;
      protected short gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_N ;
      protected string gxTv_SdtFacturaElectronica_Referencia_Mode = "" ;
   }
}
