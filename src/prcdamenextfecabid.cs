/*
 * Finds the highest FECabId already used by one company on one date and returns the next one.
 * execute builds a fresh provider through initialize, reads at most one row from cursor P00002,
 * and falls back to 1 when the read reports no row.
 */
using System;
using System.Data;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Application;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
   // The next FECabId of FEFactura for a company and a date, 1 when there is none; internal and
   // external documents share it. Runs on the caller's context and neither commits nor closes.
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
         initialize();
         aP3_FECabId = 1;
         /* Using cursor P00002 */
         pr_default.execute(0, new Object[] {aP0_EmpresaId, aP1_FEFechaAlta});
         // FECabIds 3 and 4 on that date give 5; with no row the output stays 1.
         if ( pr_default.getStatus(0) != 101 )
         {
            aP3_FECabId = P00002_A3FECabId[0]+1;
         }
         pr_default.close(0);
      }

      public override void initialize( )
      {
         // The buffer for cursor 0 is the long array itself, so getResults writes the row's single
         // column into P00002_A3FECabId[0].
         pr_default = new DataStoreProvider(context, new prcdamenextfecabid__default(), new Object[][] {new Object[] {P00002_A3FECabId}});
      }

      private long[] P00002_A3FECabId = new long[1] ;
      private IDataStoreProvider pr_default ;
   }

   public class prcdamenextfecabid__default : GeneXus.Data.NTier.DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         Object[] prmP00002 = new Object[] {new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0}, new Object[] {"@AV9FEFechaAlta",SqlDbType.DateTime,8,0}};
         // TOP 1 with descending order gives the largest FECabId for that company and date.
         return new Cursor[] {
          new ForEachCursor(new CursorDef("P00002", "SELECT TOP 1 [FECabId] FROM [FEFactura] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId and [FEFechaAlta] = @AV9FEFechaAlta ORDER BY [FECabId] DESC", false, GxErrorMask.GX_NOMASK, false, this, prmP00002, 1, GxCacheFrequency.OFF, false, true))
       };
      }

      public void getResults( int cursor, IFieldGetter rslt, Object[] buf ) => ((long[]) buf[0])[0] = rslt.getLong(1);

      public void setParameters( int cursor, IFieldSetter stmt, Object[] parms )
      {
         // The casts unbox, so parms must hold exactly a long and a DateTime; a boxed int would
         // throw.
         stmt.SetParameter(1, (long)parms[0]);
         stmt.SetParameter(2, (DateTime)parms[1]);
      }
   }
}
