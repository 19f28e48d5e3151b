using System;
using System.Data;
using System.Linq;
using System.Reflection;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Web;
namespace GeneXus.Programs
{
   /// <summary>
   /// Load and Save of SdtFacturaElectronica. A column maps to the SDT's field by name:
   /// [FEIDDocTipoCFE] to gxTv_SdtFacturaElectronica_Feiddoctipocfe, its NULL to the field's _N.
   /// Save inserts; it neither commits nor rolls back, the caller does.
   /// </summary>
   public class facturaelectronica_bc
   {
      public facturaelectronica_bc( IGxContext context )
      {
         this.context = context;
         pr_default = new DataStoreProvider(context, new facturaelectronica_bc__default(),
            new Object[][] {
                BC00A2, BC00A3, new Object[] {}, new Object[] {}
            }
         );
      }

      public void Load( SdtFacturaElectronica sdt ,
                        long EmpresaId ,
                        DateTime FEFechaAlta ,
                        long FECabId )
      {
         messages = new msglist();
         Object[] key = new Object[] {EmpresaId, FEFechaAlta, FECabId};
         pr_default.execute(0, key);
         if ( pr_default.getStatus(0) == 101 )
         {
            messages.addItem("FacturaElectronica does not exist");
         }
         else
         {
            Read(sdt, facturaelectronica_bc__default.prmFEFactura, BC00A2);
            pr_default.execute(1, key);
            while ( pr_default.getStatus(1) != 101 )
            {
               SdtFacturaElectronica_Referencia line = new SdtFacturaElectronica_Referencia(context);
               Read(line, facturaelectronica_bc__default.prmFEReferencia, BC00A3);
               sdt.gxTpr_Referencia.Add(line, 0);
               pr_default.readNext(1);
            }
            pr_default.close(1);
         }
         pr_default.close(0);
      }

      // Inserts the document, then each line under the document's key; a taken key stops it.
      public void Save( SdtFacturaElectronica sdt )
      {
         messages = new msglist();
         pr_default.execute(2, Values(sdt, facturaelectronica_bc__default.prmFEFactura));
         pr_default.close(2);
         if ( pr_default.getStatus(2) == 1 )
         {
            messages.addItem("FacturaElectronica already exists");
            return;
         }
         foreach ( SdtFacturaElectronica_Referencia line in sdt.gxTpr_Referencia )
         {
            pr_default.execute(3, Values(sdt, facturaelectronica_bc__default.prmKey).Concat(Values(line, facturaelectronica_bc__default.prmFEReferencia)).ToArray());
            pr_default.close(3);
            if ( pr_default.getStatus(3) == 1 )
            {
               messages.addItem("Referencia already exists");
               return;
            }
         }
      }

      public msglist GetMessages( )
      {
         return messages;
      }

      // buf[0] holds the row's values, buf[1] which of them are NULL.
      private static void Read( Object sdt ,
                                Object[][] prm ,
                                Object[] buf )
      {
         for ( int i = 0; i < prm.Length; i++ )
         {
            Field(sdt, prm[i][0], "").SetValue(sdt, ((Object[])buf[0])[i]);
            Field(sdt, prm[i][0], "_N")?.SetValue(sdt, (short)(((bool[])buf[1])[i] ? 1 : 0));
         }
         Field(sdt, "@Mode", "").SetValue(sdt, "UPD");
      }

      // A value for each parameter definition; null where the field's _N says NULL.
      private static Object[] Values( Object sdt ,
                                       Object[][] prm )
      {
         return prm.Select(p => (Field(sdt, p[0], "_N") is FieldInfo n && (short)n.GetValue(sdt) == 1) ? null : Field(sdt, p[0], "").GetValue(sdt)).ToArray();
      }

      private static FieldInfo Field( Object sdt ,
                                      Object name ,
                                      string suffix )
      {
         string c = ((string)name).Substring(1);
         return sdt.GetType().GetField("gxTv_" + sdt.GetType().Name + "_" + c.Substring(0, 1) + c.Substring(1).ToLower() + suffix, BindingFlags.Instance | BindingFlags.NonPublic);
      }

      private IGxContext context ;
      private msglist messages = new msglist() ;
      private IDataStoreProvider pr_default ;
      private Object[] BC00A2 = new Object[] {new Object[17], new bool[17]} ;
      private Object[] BC00A3 = new Object[] {new Object[7], new bool[7]} ;
   }

   public partial class facturaelectronica_bc__default
   {
      private static GeneXus.Data.NTier.ADO.CursorDef[] def;
      private static Object[][][] prm;
      // The columns that the SDTs hold, in the order of the SELECT lists.
      internal static readonly Object[][] prmFEFactura = new Object[][] {
      new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
      new Object[] {"@FEFechaAlta",SqlDbType.DateTime,8,0} ,
      new Object[] {"@FECabId",SqlDbType.Decimal,15,0} ,
      new Object[] {"@FEIDDocTipoCFE",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@FEIDDocSerie",SqlDbType.NVarChar,2,0} ,
      new Object[] {"@FEIDDocNro",SqlDbType.Int,9,0} ,
      new Object[] {"@FEIDDocOriginalTipoCFE",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@FEIDDocOriginalSerie",SqlDbType.NVarChar,2,0} ,
      new Object[] {"@FEIDDocOriginalNro",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@FEIDDocFchEmis",SqlDbType.DateTime,8,0} ,
      new Object[] {"@FECabEstadoFactura",SqlDbType.NVarChar,2,0} ,
      new Object[] {"@FEXmlFirmadoSinSobre",SqlDbType.NText,0,0} ,
      new Object[] {"@FEXmlFirmadoSinSobreAdenda",SqlDbType.NText,0,0} ,
      new Object[] {"@FECabAptaResumen",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@FECabFechaResumen",SqlDbType.DateTime,8,0} ,
      new Object[] {"@FEFacturaEnUso",SqlDbType.Bit,4,0} ,
      new Object[] {"@FEFacturaIdUnico",SqlDbType.NVarChar,40,0}
      };
      internal static readonly Object[][] prmKey = prmFEFactura.Take(3).ToArray();
      internal static readonly Object[][] prmFEReferencia = new Object[][] {
      new Object[] {"@REFNroLinRef",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@REFIndGlobal",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@REFTpoDocRef",SqlDbType.SmallInt,4,0} ,
      new Object[] {"@REFSerie",SqlDbType.NVarChar,2,0} ,
      new Object[] {"@REFNroCFERef",SqlDbType.Int,9,0} ,
      new Object[] {"@REFRazonRef",SqlDbType.NVarChar,90,0} ,
      new Object[] {"@REFFechaCFERef",SqlDbType.DateTime,8,0}
      };

      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new ForEachCursor(def[1])
         ,new UpdateCursor(def[2])
         ,new UpdateCursor(def[3])
       };
      }

      // The statements list their columns from the parameter definitions: "[{0}]" gives
      // [FECabId], "@{0}" gives @FECabId.
      private static string Columns( Object[][] prm ,
                                     string format )
      {
         return string.Join(", ", prm.Select(p => string.Format(format, ((string)p[0]).Substring(1))));
      }

      private void cursorDefinitions( )
      {
         if ( def == null )
         {
            Object[][] prmBC00A5 = prmKey.Concat(prmFEReferencia).ToArray();
            String key = " WHERE [EmpresaId] = @EmpresaId and [FEFechaAlta] = @FEFechaAlta and [FECabId] = @FECabId";
            prm = new Object[][][] {prmKey, prmKey, prmFEFactura, prmBC00A5};
            def = new GeneXus.Data.NTier.ADO.CursorDef[] {
                new GeneXus.Data.NTier.ADO.CursorDef("BC00A2", "SELECT " + Columns(prmFEFactura, "[{0}]") + " FROM [FEFactura] WITH (NOLOCK)" + key, false, GxErrorMask.GX_NOMASK, false, this, prmKey, 1, GxCacheFrequency.OFF, false, true)
               ,new GeneXus.Data.NTier.ADO.CursorDef("BC00A3", "SELECT " + Columns(prmFEReferencia, "[{0}]") + " FROM [FEReferencia] WITH (NOLOCK)" + key + " ORDER BY [REFNroLinRef]", false, GxErrorMask.GX_NOMASK, false, this, prmKey, 1, GxCacheFrequency.OFF, false, true)
               ,new CursorDef("BC00A4", "INSERT INTO [FEFactura](" + Columns(prmFEFactura, "[{0}]") + ") VALUES(" + Columns(prmFEFactura, "@{0}") + ")", GxErrorMask.GX_NOMASK, prmFEFactura)
               ,new CursorDef("BC00A5", "INSERT INTO [FEReferencia](" + Columns(prmBC00A5, "[{0}]") + ") VALUES(" + Columns(prmBC00A5, "@{0}") + ")", GxErrorMask.GX_NOMASK, prmBC00A5)
            };
         }
      }

      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         // Cursor 0 reads the columns of prmFEFactura, cursor 1 those of prmFEReferencia.
         Object[][] cols = (cursor == 0) ? prmFEFactura : prmFEReferencia;
         for ( int i = 1; i <= cols.Length; i++ )
         {
            switch ( (SqlDbType)cols[i - 1][1] )
            {
               case SqlDbType.Decimal :
                  ((Object[])buf[0])[i - 1] = rslt.getLong(i);
                  break;
               case SqlDbType.Int :
                  ((Object[])buf[0])[i - 1] = rslt.getInt(i);
                  break;
               case SqlDbType.SmallInt :
                  ((Object[])buf[0])[i - 1] = rslt.getShort(i);
                  break;
               case SqlDbType.Bit :
                  ((Object[])buf[0])[i - 1] = rslt.getBool(i);
                  break;
               case SqlDbType.DateTime :
                  ((Object[])buf[0])[i - 1] = rslt.getGXDate(i);
                  break;
               default :
                  ((Object[])buf[0])[i - 1] = rslt.getString(i);
                  break;
            }
            ((bool[])buf[1])[i - 1] = rslt.wasNull(i);
         }
      }

      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         // parms holds a value for each parameter definition of the cursor; null binds NULL.
         for ( int i = 1; i <= parms.Length; i++ )
         {
            if ( parms[i - 1] == null )
            {
               stmt.setNull( i , (SqlDbType)prm[cursor][i - 1][1] );
            }
            else
            {
               stmt.SetParameter(i, parms[i - 1]);
            }
         }
      }
   }
}
