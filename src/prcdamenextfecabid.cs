using System;
using System.Data;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
   /// <summary>
   /// Gives the next FECabId of FEFactura for a company and a date: one above the highest, 1 when
   /// there is none. FEFacturaEsExterna takes no part, since both kinds share one numbering. Runs
   /// on the caller's context and neither commits nor closes.
   /// </summary>
   public class prcdamenextfecabid : GXProcedure
   {
      public prcdamenextfecabid( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( long aP0_EmpresaId ,
                           DateTime aP1_FEFechaAlta ,
                           short aP2_FEFacturaEsExterna ,
                           out long aP3_FECabId )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9FEFechaAlta = aP1_FEFechaAlta;
         this.AV10FEFacturaEsExterna = aP2_FEFacturaEsExterna;
         initialize();
         executePrivate();
         aP3_FECabId = this.AV11FECabId;
      }

      private void executePrivate( )
      {
         AV11FECabId = 1;
         /* Using cursor P00002 */
         pr_default.execute(0, new Object[] {AV8EmpresaId, AV9FEFechaAlta});
         while ( (pr_default.getStatus(0) != 101) )
         {
            A3FECabId = P00002_A3FECabId[0];
            AV11FECabId = (long)(A3FECabId+1);
            /* Exit For each command. Update data (if necessary), close cursors & exit. */
            if (true) break;
         }
         pr_default.close(0);
         exitApplication();
      }

      public override void initialize( )
      {
         P00002_A3FECabId = new long[1] ;
         pr_default = new DataStoreProvider(context, new prcdamenextfecabid__default(),
            new Object[][] {
                new Object[] {
               P00002_A3FECabId
               }
            }
         );
      }

      private short AV10FEFacturaEsExterna ;
      private long AV8EmpresaId ;
      private long AV11FECabId ;
      private long A3FECabId ;
      private DateTime AV9FEFechaAlta ;
      private IDataStoreProvider pr_default ;
      private long[] P00002_A3FECabId ;
   }

   public class prcdamenextfecabid__default : GeneXus.Data.NTier.DataStoreHelperBase, IDataStoreHelper
   {
      private static GeneXus.Data.NTier.ADO.CursorDef[] def;
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
       };
      }

      private void cursorDefinitions( )
      {
         if ( def == null )
         {
            Object[] prmP00002;
            prmP00002 = new Object[] {
            new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0} ,
            new Object[] {"@AV9FEFechaAlta",SqlDbType.DateTime,8,0}
            };
            def = new GeneXus.Data.NTier.ADO.CursorDef[] {
                new GeneXus.Data.NTier.ADO.CursorDef("P00002", "SELECT TOP 1 [FECabId] FROM [FEFactura] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId and [FEFechaAlta] = @AV9FEFechaAlta ORDER BY [FECabId] DESC ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP00002,1, GxCacheFrequency.OFF ,false,true )
            };
         }
      }

      public void getResults( int cursor ,
                              IFieldGetter rslt ,
                              Object[] buf )
      {
         switch ( cursor )
         {
               case 0 :
                  ((long[]) buf[0])[0] = rslt.getLong(1);
                  return;
      }
   }

      public void setParameters( int cursor ,
                                 IFieldSetter stmt ,
                                 Object[] parms )
      {
         switch ( cursor )
         {
               case 0 :
                  stmt.SetParameter(1, (long)parms[0]);
                  stmt.SetParameter(2, (DateTime)parms[1]);
                  return;
      }
   }

   }

}
