/*
 * Creates a counter-document for an electronic invoice. It loads the invoice identified by
 * company, registration date and header id. For four document types it turns that invoice into a
 * new one with the paired type, today's date, a fresh header id and an added reference line,
 * keeping the original's type, series and number in its original-document fields. After a
 * successful save it commits and sets the FECompSolucionado flag on the original invoice row
 * through a direct update. Callers use execute to run synchronously or executeSubmit to run on a
 * worker thread, and the nested helper supplies the SQL for the two cursors.
 */
using System;
using System.Data;
using System.Threading;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Utils;
using GeneXus.Web;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
   public class prcgenerarcontradocumentos : GXProcedure
   {
      /// <summary>
      /// Standalone entry point: it builds its own context and data stores and sets IsMain, so
      /// cleanup later closes the connections this instance opened.
      /// </summary>
      public prcgenerarcontradocumentos( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");
         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// Nested entry point: it shares the caller's context, so IsMain is false and cleanup commits
      /// but leaves the caller's connections open.
      /// </summary>
      public prcgenerarcontradocumentos( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }
      /// <summary>
      /// Stores the arguments, then calls initialize before executePrivate, because initialize
      /// creates the business component, the cursor buffers, the data store provider and today's
      /// date used for the copy.
      /// </summary>
      public void execute( long aP0_EmpresaId ,
                           DateTime aP1_FEFechaAlta ,
                           long aP2_FECabId ,
                           String aP3_REFRazonRef ,
                           DateTime aP4_FEIDDocFchEmis )
      {
         this.AV13EmpresaId = aP0_EmpresaId;
         this.AV11FEFechaAlta = aP1_FEFechaAlta;
         this.AV12FECabId = aP2_FECabId;
         this.AV28REFRazonRef = aP3_REFRazonRef;
         this.AV29FEIDDocFchEmis = aP4_FEIDDocFchEmis;
         initialize();
         executePrivate();
      }

      /// <summary>
      /// Runs on a separate instance created with the parameterless constructor, so the work gets
      /// its own context that takes the caller's submit configuration; this method returns as soon
      /// as the work item is queued.
      /// </summary>
      public void executeSubmit( long aP0_EmpresaId ,
                                 DateTime aP1_FEFechaAlta ,
                                 long aP2_FECabId ,
                                 String aP3_REFRazonRef ,
                                 DateTime aP4_FEIDDocFchEmis )
      {
         prcgenerarcontradocumentos objprcgenerarcontradocumentos;
         objprcgenerarcontradocumentos = new prcgenerarcontradocumentos();
         objprcgenerarcontradocumentos.AV13EmpresaId = aP0_EmpresaId;
         objprcgenerarcontradocumentos.AV11FEFechaAlta = aP1_FEFechaAlta;
         objprcgenerarcontradocumentos.AV12FECabId = aP2_FECabId;
         objprcgenerarcontradocumentos.AV28REFRazonRef = aP3_REFRazonRef;
         objprcgenerarcontradocumentos.AV29FEIDDocFchEmis = aP4_FEIDDocFchEmis;
         objprcgenerarcontradocumentos.context.SetSubmitInitialConfig(context);
         objprcgenerarcontradocumentos.initialize();
         ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch),objprcgenerarcontradocumentos);
      }

      /// <summary>
      /// Thread-pool callback: any exception is written to the event log under "Design" and then
      /// rethrown.
      /// </summary>
      private void executePrivateCatch( Object stateInfo )
      {
         try
         {
            ((prcgenerarcontradocumentos)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw;
         }
      }

      private void executePrivate( )
      {
         // Loads the original invoice by its three-part key; every step below changes this same
         // in-memory object into the counter-document.
         AV15FacturaElectronica.Load(AV13EmpresaId, AV11FEFechaAlta, AV12FECabId);
         // Only these four document types get a counter-document; for any other type nothing is
         // written and the procedure goes straight to cleanup.
         if ( (AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 101) || (AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 102) || (AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 111) || (AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 112) )
         {
            /* Using cursor P008V2 */
            pr_default.execute(0, new Object[] {AV13EmpresaId, AV11FEFechaAlta, AV12FECabId});
            // The cursor uses TOP 1 ordered by REFNroLinRef descending, so its first row holds the
            // original's highest reference line, and the loop breaks after that row. If the
            // invoice has no references, AV17REFNroLinRef keeps its default of 0.
            while ( (pr_default.getStatus(0) != 101) )
            {
               AV17REFNroLinRef = P008V2_A95REFNroLinRef[0];
               /* Exit For each command. Update data (if necessary), close cursors & exit. */
               break;
            }
            pr_default.close(0);
            AV18FEReferencia = new SdtFacturaElectronica_Referencia(context);
            AV18FEReferencia.gxTpr_Refnrolinref = (short)(AV17REFNroLinRef+1);
            AV18FEReferencia.gxTpr_Refindglobal = 1;
            AV18FEReferencia.gxTv_SdtFacturaElectronica_Referencia_Reftpodocref_SetNull();
            AV18FEReferencia.gxTv_SdtFacturaElectronica_Referencia_Refserie_SetNull();
            AV18FEReferencia.gxTv_SdtFacturaElectronica_Referencia_Refnrocferef_SetNull();
            // A blank or whitespace-only reason falls back to the fixed text; any other value is
            // used as given.
            if ( String.IsNullOrEmpty(StringUtil.RTrim( AV28REFRazonRef)) )
            {
               AV18FEReferencia.gxTpr_Refrazonref = "Contra documento por error en IVA";
            }
            else
            {
               AV18FEReferencia.gxTpr_Refrazonref = AV28REFRazonRef;
            }
            AV18FEReferencia.gxTv_SdtFacturaElectronica_Referencia_Reffechacferef_SetNull();
            // The reference is added before the object is serialized below, so it is saved
            // together with the copy.
            AV15FacturaElectronica.gxTpr_Referencia.Add(AV18FEReferencia, 0);
            // The copy is dated today, using the Gx_date set in initialize, and gets a new header
            // id for that date, so its key differs from the original's; prcdamenextfecabid returns
            // the id through GXt_FECabId.
            AV15FacturaElectronica.gxTpr_Fefechaalta = Gx_date;
            new prcdamenextfecabid(context ).execute( AV13EmpresaId, Gx_date, A310FEFacturaEsExterna, out  GXt_FECabId) ;
            AV15FacturaElectronica.gxTpr_Fecabid = GXt_FECabId;
            // The copy starts in state PF, and both signed XML fields taken from the original are
            // cleared.
            AV15FacturaElectronica.gxTpr_Fecabestadofactura = "PF";
            AV15FacturaElectronica.gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobre_SetNull();
            AV15FacturaElectronica.gxTv_SdtFacturaElectronica_Fexmlfirmadosinsobreadenda_SetNull();
            // The original's type, series and number are captured before anything changes them,
            // then logged to the message list and stored in the original-document fields so the
            // copy points back to the original.
            AV25FEIDDocTipoCFE = AV15FacturaElectronica.gxTpr_Feiddoctipocfe;
            AV26FEIDDOcSerie = AV15FacturaElectronica.gxTpr_Feiddocserie;
            AV27FEIdDocNro = AV15FacturaElectronica.gxTpr_Feiddocnro;
            GX_msglist.addItem("&FEIDDocTipoCFE: "+StringUtil.Str( AV25FEIDDocTipoCFE, 3, 0)+"&FEIDDOcSerie: "+AV26FEIDDOcSerie+"&FEIdDocNro: "+StringUtil.Str( AV27FEIdDocNro, 7, 0));
            AV15FacturaElectronica.gxTpr_Feiddocoriginaltipocfe = AV25FEIDDocTipoCFE;
            AV15FacturaElectronica.gxTpr_Feiddocoriginalserie = AV26FEIDDOcSerie;
            AV15FacturaElectronica.gxTpr_Feiddocoriginalnro = AV27FEIdDocNro;
            // Series and number are cleared for the copy; the type is swapped further down.
            AV15FacturaElectronica.gxTv_SdtFacturaElectronica_Feiddocserie_SetNull();
            AV15FacturaElectronica.gxTv_SdtFacturaElectronica_Feiddocnro_SetNull();
            // Resets the summary marker and the in-use flag, so the copy does not inherit the
            // original's values for them.
            AV15FacturaElectronica.gxTpr_Fecabaptaresumen = 0;
            AV15FacturaElectronica.gxTpr_Fefacturaenuso = false;
            // DateTime.MinValue means no emission date was given, and the copy then keeps the
            // original's emission date.
            if ( ! (DateTime.MinValue==AV29FEIDDocFchEmis) )
            {
               AV15FacturaElectronica.gxTpr_Feiddocfchemis = AV29FEIDDocFchEmis;
            }
            AV15FacturaElectronica.gxTv_SdtFacturaElectronica_Fecabfecharesumen_SetNull();
            // The document was loaded, so it is in update mode. Serializing it, replacing its Mode
            // "UPD" with "INS" and reading it back makes Save insert a new document instead of
            // overwriting the loaded one.
            AV21FEXml = AV15FacturaElectronica.ToXml(false, true, "FacturaElectronica", "cfe.einvoice.example");
            AV22FEINSXml = StringUtil.StringReplace( AV21FEXml, "<Mode>UPD</Mode>", "<Mode>INS</Mode>");
            AV15FacturaElectronica.FromXml(AV22FEINSXml, "");
            // A non-empty unique id gets a prefix so it differs from the original's, for example
            // "ABC" becomes "CD-ABC"; an empty id stays empty.
            if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV15FacturaElectronica.gxTpr_Fefacturaidunico)) )
            {
               AV15FacturaElectronica.gxTpr_Fefacturaidunico = "CD-"+AV15FacturaElectronica.gxTpr_Fefacturaidunico;
            }
            AV23Procesa = true;
            // Swaps each type for its pair, 101 with 102 and 111 with 112; any other value clears
            // AV23Procesa, which skips the save and writes false onto the original.
            if ( AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 101 )
            {
               AV15FacturaElectronica.gxTpr_Feiddoctipocfe = 102;
            }
            else
            {
               if ( AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 111 )
               {
                  AV15FacturaElectronica.gxTpr_Feiddoctipocfe = 112;
               }
               else
               {
                  if ( AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 102 )
                  {
                     AV15FacturaElectronica.gxTpr_Feiddoctipocfe = 101;
                  }
                  else
                  {
                     if ( AV15FacturaElectronica.gxTpr_Feiddoctipocfe == 112 )
                     {
                        AV15FacturaElectronica.gxTpr_Feiddoctipocfe = 111;
                     }
                     else
                     {
                        AV23Procesa = false;
                     }
                  }
               }
            }
            if ( AV23Procesa )
            {
               // Save inserts the copy because of the mode switch above; on success the insert is
               // committed before the original is flagged as true.
               AV15FacturaElectronica.Save();
               if ( AV15FacturaElectronica.Success() )
               {
                  AV24FECompSolucionado = true;
                  context.CommitDataStores("prcGenerarContraDocumentos");
                  FlagOriginal ();
                  if ( returnInSub )
                  {
                     this.cleanup();
                     return;
                  }
               }
               else
               {
                  // Reports only the first message, since the collection index starts at 1, then
                  // rolls back, so the original is left unflagged.
                  GX_msglist.addItem("Error: "+AV15FacturaElectronica.GetMessages().Item(1).gxTpr_Description);
                  context.RollbackDataStores("prcGenerarContraDocumentos");
               }
            }
            else
            {
               // No copy is saved on this path; the original's flag is written as false.
               AV24FECompSolucionado = false;
               FlagOriginal ();
               if ( returnInSub )
               {
                  this.cleanup();
                  return;
               }
            }
         }
         // Each path that does not return early ends here, and cleanup commits and closes the
         // context.
         cleanup();
      }

      /// <summary>
      /// Writes AV24FECompSolucionado onto the original invoice row, keyed by the procedure
      /// arguments rather than the copy's new key, then marks the FEFactura table as updated in the
      /// smart cache.
      /// </summary>
      protected void FlagOriginal( )
      {
         /* Using cursor P008V3 */
         pr_default.execute(1, new Object[] {n494FECompSolucionado, AV24FECompSolucionado, AV13EmpresaId, AV11FEFechaAlta, AV12FECabId});
         pr_default.close(1);
         dsDefault.SmartCacheProvider.SetUpdated("FEFactura");
      }

      /// <summary>
      /// Commits any pending work and closes connections only when this instance owns its context;
      /// exitApplication runs in both cases.
      /// </summary>
      public void cleanup( )
      {
         context.CommitDataStores("prcGenerarContraDocumentos");
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      /// <summary>
      /// Creates the objects that executePrivate uses. The one-element arrays are the buffers
      /// cursor 0 fills, registered with the provider in the same order that getResults writes
      /// them. Gx_date is set to today only once here, so the whole run uses that single date.
      /// </summary>
      public override void initialize( )
      {
         AV15FacturaElectronica = new SdtFacturaElectronica(context);
         scmdbuf = "";
         P008V2_A1EmpresaId = new long[1] ;
         P008V2_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         P008V2_A3FECabId = new long[1] ;
         P008V2_A95REFNroLinRef = new short[1] ;
         AV18FEReferencia = new SdtFacturaElectronica_Referencia(context);
         Gx_date = DateTime.MinValue;
         AV26FEIDDOcSerie = "";
         AV21FEXml = "";
         AV22FEINSXml = "";
         pr_default = new DataStoreProvider(context, new prcgenerarcontradocumentos__default(),
            new Object[][] {
                new Object[] {
               P008V2_A1EmpresaId, P008V2_A2FEFechaAlta, P008V2_A3FECabId, P008V2_A95REFNroLinRef
               }
               , new Object[] {
               }
            }
         );
         /* GeneXus formulas. */
         Gx_date = DateTimeUtil.Today( context);
         context.Gx_err = 0;
      }

      /// <summary>
      /// Highest existing reference line of the original, read by cursor 0.
      /// </summary>
      private short AV17REFNroLinRef ;
      private short A310FEFacturaEsExterna ;
      private short AV25FEIDDocTipoCFE ;
      private int AV27FEIdDocNro ;
      private long AV13EmpresaId ;
      private long AV12FECabId ;
      private long GXt_FECabId ;
      private String scmdbuf ;
      private DateTime AV11FEFechaAlta ;
      private DateTime AV29FEIDDocFchEmis ;
      private DateTime Gx_date ;
      private bool AV23Procesa ;
      private bool AV24FECompSolucionado ;
      private bool returnInSub ;
      /// <summary>
      /// Null indicator passed with the FECompSolucionado update; true writes NULL instead of the
      /// value.
      /// </summary>
      private bool n494FECompSolucionado ;
      private bool A494FECompSolucionado ;
      private String AV21FEXml ;
      private String AV22FEINSXml ;
      private String AV28REFRazonRef ;
      private String AV26FEIDDOcSerie ;
      private GeneXus.Data.IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
      private long[] P008V2_A1EmpresaId ;
      private DateTime[] P008V2_A2FEFechaAlta ;
      private long[] P008V2_A3FECabId ;
      private short[] P008V2_A95REFNroLinRef ;
      private SdtFacturaElectronica AV15FacturaElectronica ;
      private SdtFacturaElectronica_Referencia AV18FEReferencia ;
   }

   /// <summary>
   /// Holds the SQL for the procedure: cursor 0 reads the original's highest reference line, and
   /// cursor 1 updates FECompSolucionado on the original invoice row.
   /// </summary>
   public class prcgenerarcontradocumentos__default : GeneXus.Data.NTier.DataStoreHelperBase, IDataStoreHelper
   {
      /// <summary>
      /// Built once and shared by all instances; cursorDefinitions fills it the first time
      /// getCursors is called.
      /// </summary>
      private static GeneXus.Data.NTier.ADO.CursorDef[] def;
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
       };
}

      private void cursorDefinitions( )
      {
         if ( def == null )
         {
            Object[] prmP008V2;
            // The parameter order must match setParameters case 0: company, registration date,
            // header id.
            prmP008V2 = new Object[] {
            new Object[] {"@AV13EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV11FEFechaAlta",SqlDbType.DateTime,8,0} ,
            new Object[] {"@AV12FECabId",SqlDbType.Decimal,15,0}
            };
            Object[] prmP008V3;
            // The flag comes first, followed by the same three key parameters, matching
            // setParameters case 1.
            prmP008V3 = new Object[] {
            new Object[] {"@FECompSolucionado",SqlDbType.Bit,4,0} ,
            new Object[] {"@AV13EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV11FEFechaAlta",SqlDbType.DateTime,8,0} ,
            new Object[] {"@AV12FECabId",SqlDbType.Decimal,15,0}
            };
            // The SELECT reads without locks, and its TOP 1 with descending order returns only the
            // maximum REFNroLinRef for the key.
            def = new GeneXus.Data.NTier.ADO.CursorDef[] {
                new GeneXus.Data.NTier.ADO.CursorDef("P008V2", "SELECT TOP 1 [EmpresaId], [FEFechaAlta], [FECabId], [REFNroLinRef] FROM [FEReferencia] WITH (NOLOCK) WHERE [EmpresaId] = @AV13EmpresaId and [FEFechaAlta] = @AV11FEFechaAlta and [FECabId] = @AV12FECabId ORDER BY [EmpresaId], [FEFechaAlta], [FECabId], [REFNroLinRef] DESC ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP008V2,1, GxCacheFrequency.OFF ,false,true )
               ,new CursorDef("P008V3", "UPDATE [FEFactura] SET [FECompSolucionado]=@FECompSolucionado  WHERE [EmpresaId] = @AV13EmpresaId and [FEFechaAlta] = @AV11FEFechaAlta and [FECabId] = @AV12FECabId", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP008V3)
            };
         }
      }

      /// <summary>
      /// Copies the current row of cursor 0 into the buffer arrays by column position, in SELECT
      /// order; cursor 1 is an update and has no case here.
      /// </summary>
      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         switch ( cursor )
         {
               case 0 :
                  ((long[]) buf[0])[0] = rslt.getLong(1);
                  ((DateTime[]) buf[1])[0] = rslt.getGXDate(2);
                  ((long[]) buf[2])[0] = rslt.getLong(3);
                  ((short[]) buf[3])[0] = rslt.getShort(4);
                  return;
      }
   }

      /// <summary>
      /// Binds parameters by position from the object arrays built in executePrivate and
      /// FlagOriginal, so the casts depend on those arrays keeping their order and types.
      /// </summary>
      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         switch ( cursor )
         {
               case 0 :
                  stmt.SetParameter(1, (long)parms[0]);
                  stmt.SetParameter(2, (DateTime)parms[1]);
                  stmt.SetParameter(3, (long)parms[2]);
                  return;
               case 1 :
                  if ( (bool)parms[0] )
                  {
                     stmt.setNull( 1 , SqlDbType.Bit );
                  }
                  else
                  {
                     stmt.SetParameter(1, (bool)parms[1]);
                  }
                  stmt.SetParameter(2, (long)parms[2]);
                  stmt.SetParameter(3, (DateTime)parms[3]);
                  stmt.SetParameter(4, (long)parms[4]);
                  return;
      }
   }

   }

}
