/*
 * Loads and saves a FEFactura row with its FEReferencia lines, moving column values into and out
 * of the SDTs' private fields by reflection. The helper class builds all four statements from the
 * two column lists, so each list's order is at once the SELECT order, the INSERT order and the
 * parameter order. Load runs cursor 0 into the given SDT, then cursor 1 once per line, each row
 * landing in a one-slot buffer that getResults fills. Save binds Values in list order for cursors
 * 2 and 3. Both start a new message list, which GetMessages returns until the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Web;
using static GeneXus.Programs.facturaelectronica_bc__default;
namespace GeneXus.Programs
{
   // Load and Save of SdtFacturaElectronica. A column maps to the SDT's field by name, [FECabId]
   // to gxTv_SdtFacturaElectronica_Fecabid, and its NULL to the field's _N where there is one.
   // Save inserts and neither commits nor rolls back: the caller does.
   public class facturaelectronica_bc
   {
      public facturaelectronica_bc( IGxContext context )
      {
         this.context = context;
         // Buffers line up with cursor numbers: cursors 0 and 1 each get a one-slot array whose
         // element is the object to fill, and the two inserts read nothing, so they take null.
         pr_default = new DataStoreProvider(context, new facturaelectronica_bc__default(), new Object[][] {BC00A2, BC00A3, null, null});
      }

      public void Load( SdtFacturaElectronica sdt, long EmpresaId, DateTime FEFechaAlta, long FECabId )
      {
         messages = new msglist();
         Object[] key = new Object[] {EmpresaId, FEFechaAlta, FECabId};
         // getResults writes into slot 0, so placing sdt there makes cursor 0 fill the caller's
         // object in place, Mode included.
         BC00A2[0] = sdt;
         pr_default.execute(0, key);
         pr_default.close(0);
         // Status 101 means no row; getResults never ran, so the caller's SDT keeps whatever it
         // held.
         if ( pr_default.getStatus(0) == 101 )
         {
            messages.addItem("FacturaElectronica does not exist");
            return;
         }
         BC00A3[0] = new SdtFacturaElectronica_Referencia(context);
         // Rows arrive in REFNroLinRef order and are appended to whatever the collection already
         // holds, since it is not cleared first.
         for ( pr_default.execute(1, key); pr_default.getStatus(1) != 101; pr_default.readNext(1) )
         {
            sdt.gxTpr_Referencia.Add((SdtFacturaElectronica_Referencia)BC00A3[0], 0);
            // A new object goes into the slot before the next read; otherwise that read would
            // overwrite the line just added.
            BC00A3[0] = new SdtFacturaElectronica_Referencia(context);
         }
         pr_default.close(1);
      }

      // The document, then each line under the document's key; a taken key stops it.
      public void Save( SdtFacturaElectronica sdt )
      {
         messages = new msglist();
         pr_default.execute(2, Values(sdt, FEFactura));
         pr_default.close(2);
         // Status 1 means the primary key is taken; returning here skips every line.
         if ( pr_default.getStatus(2) == 1 )
         {
            messages.addItem("FacturaElectronica already exists");
            return;
         }
         // Each line row starts with the document's EmpresaId, FEFechaAlta and FECabId, matching
         // the first three parameters of cursor 3.
         Object[] key = Values(sdt, FEFactura.Take(3));
         foreach ( SdtFacturaElectronica_Referencia line in sdt.gxTpr_Referencia )
         {
            pr_default.execute(3, key.Concat(Values(line, FEReferencia)).ToArray());
            pr_default.close(3);
            // The document and any lines inserted before the taken key stay in the open
            // transaction for the caller to roll back.
            if ( pr_default.getStatus(3) == 1 )
            {
               messages.addItem("Referencia already exists");
               return;
            }
         }
      }

      public msglist GetMessages( ) => messages;

      // The value of each column; null where the field's _N says NULL.
      private static Object[] Values( Object sdt, IEnumerable<string> columns ) => columns.Select(c => (Field(sdt, c, "_N")?.GetValue(sdt) is short n && n == 1) ? null : Field(sdt, c).GetValue(sdt)).ToArray();

      private IGxContext context ;
      private msglist messages = new msglist() ;
      private IDataStoreProvider pr_default ;
      private Object[] BC00A2 = new Object[1] ;
      private Object[] BC00A3 = new Object[1] ;
   }

   public partial class facturaelectronica_bc__default
   {
      // The columns that the SDTs hold.
      internal static readonly string[] FEFactura = new string[] {"EmpresaId", "FEFechaAlta", "FECabId", "FEIDDocTipoCFE", "FEIDDocSerie", "FEIDDocNro", "FEIDDocOriginalTipoCFE", "FEIDDocOriginalSerie", "FEIDDocOriginalNro", "FEIDDocFchEmis", "FECabEstadoFactura", "FEXmlFirmadoSinSobre", "FEXmlFirmadoSinSobreAdenda", "FECabAptaResumen", "FECabFechaResumen", "FEFacturaEnUso", "FEFacturaIdUnico"};
      internal static readonly string[] FEReferencia = new string[] {"REFNroLinRef", "REFIndGlobal", "REFTpoDocRef", "REFSerie", "REFNroCFERef", "REFRazonRef", "REFFechaCFERef"};

      public ICursor[] getCursors( )
      {
         string[] keys = FEFactura.Take(3).ToArray();
         string[] line = keys.Concat(FEReferencia).ToArray();
         string key = " WHERE [EmpresaId] = @EmpresaId and [FEFechaAlta] = @FEFechaAlta and [FECabId] = @FECabId";
         return new Cursor[] {
          new ForEachCursor(new CursorDef("BC00A2", "SELECT " + List(FEFactura, "[{0}]") + " FROM [FEFactura] WITH (NOLOCK)" + key, GxErrorMask.GX_NOMASK, Prm(keys)))
         ,new ForEachCursor(new CursorDef("BC00A3", "SELECT " + List(FEReferencia, "[{0}]") + " FROM [FEReferencia] WITH (NOLOCK)" + key + " ORDER BY [REFNroLinRef]", GxErrorMask.GX_NOMASK, Prm(keys)))
         ,new UpdateCursor(new CursorDef("BC00A4", "INSERT INTO [FEFactura](" + List(FEFactura, "[{0}]") + ") VALUES(" + List(FEFactura, "@{0}") + ")", GxErrorMask.GX_NOMASK, Prm(FEFactura)))
         ,new UpdateCursor(new CursorDef("BC00A5", "INSERT INTO [FEReferencia](" + List(line, "[{0}]") + ") VALUES(" + List(line, "@{0}") + ")", GxErrorMask.GX_NOMASK, Prm(line)))
       };
      }

      private static string List( string[] columns, string format ) => string.Join(", ", columns.Select(c => string.Format(format, c)));
      /// <summary>
      /// One parameter definition per column, holding only its name, so the i-th bound value takes
      /// the i-th column's name.
      /// </summary>
      private static Object[] Prm( string[] columns ) => columns.Select(c => new Object[] {"@" + c}).ToArray();
      /// <summary>
      /// Builds the name from the runtime class: REFNroLinRef on a line gives
      /// gxTv_SdtFacturaElectronica_Referencia_Refnrolinref. Returns null when no such field
      /// exists, which the _N lookups rely on.
      /// </summary>
      internal static FieldInfo Field( Object sdt, string column, string suffix = "" ) => sdt.GetType().GetField("gxTv_" + sdt.GetType().Name + "_" + column.Substring(0, 1) + column.Substring(1).ToLower() + suffix, BindingFlags.Instance | BindingFlags.NonPublic);

      // buf[0] is the SDT that takes the row, in Mode UPD.
      public void getResults( int cursor, IFieldGetter rslt, Object[] buf )
      {
         string[] columns = (cursor == 0) ? FEFactura : FEReferencia;
         for ( int i = 1; i <= columns.Length; i++ )
         {
            FieldInfo f = Field(buf[0], columns[i - 1]);
            Type t = f.FieldType;
            // The field's own type picks the getter; any type other than long, int, short, bool or
            // DateTime is read as a string. A NULL comes back as that type's default value.
            f.SetValue(buf[0], (t == typeof(long)) ? rslt.getLong(i) : (t == typeof(int)) ? rslt.getInt(i) : (t == typeof(short)) ? rslt.getShort(i) : (t == typeof(bool)) ? rslt.getBool(i) : (t == typeof(DateTime)) ? rslt.getGXDate(i) : (Object)rslt.getString(i));
            Field(buf[0], columns[i - 1], "_N")?.SetValue(buf[0], (short)(rslt.wasNull(i) ? 1 : 0));
         }
         Field(buf[0], "Mode").SetValue(buf[0], "UPD");
      }

      // A null value binds NULL.
      public void setParameters( int cursor, IFieldSetter stmt, Object[] parms )
      {
         for ( int i = 1; i <= parms.Length; i++ )
         {
            if ( parms[i - 1] == null )
               stmt.setNull( i , SqlDbType.Variant );
            else
               stmt.SetParameter(i, parms[i - 1]);
         }
      }
   }
}
