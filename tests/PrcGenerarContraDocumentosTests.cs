/*
 * Checks the contra-document procedure end to end against SQLite. xUnit builds one instance per
 * test, so each test gets its own temporary file, environment setting and context. Each test seeds
 * rows with raw SQL, runs the procedure and compares whole rows read back as text. Sql opens its
 * own connection, so it sees only what the procedure committed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using Xunit;

// Each test runs the procedure on a fresh SQLite file, through a GxContext as the example does.
public class PrcGenerarContraDocumentosTests
{
   /// <summary>
   /// Document 3 of company 1 dated 2020-01-01, of type 111, with FECompSolucionado 0, which the
   /// tests read back to see whether the original was flagged.
   /// </summary>
   private const string Original = "INSERT INTO FEFactura (EmpresaId, FEFechaAlta, FECabId, FEIDDocTipoCFE, FECompSolucionado) VALUES (1, '2020-01-01 00:00:00', 3, 111, 0);";
   private readonly DateTime alta = new DateTime(2020, 1, 1);
   /// <summary>
   /// The text form in which a DateTime bound for today reads back, matching the new document's
   /// FEFechaAlta.
   /// </summary>
   private readonly string db = Path.GetTempFileName(), today = DateTime.Today.ToString("yyyy-MM-dd 00:00:00");
   private readonly IGxContext context = new GxContext();

   public PrcGenerarContraDocumentosTests( )
   {
      // Set before LoadDataStores, which reads the variable when it is called.
      Environment.SetEnvironmentVariable("GX_CONNECTION_DEFAULT", "Data Source=" + db);
      Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "FacturaElectronica.sql")));
      DataStoreUtil.LoadDataStores(context);
   }

   // Runs sql with @today bound; gives the rows, columns joined by '|', NULL as '-'.
   private string Sql( string sql )
   {
      using SqliteConnection connection = new SqliteConnection("Data Source=" + db);
      connection.Open();
      SqliteCommand command = new SqliteCommand(sql, connection);
      command.Parameters.AddWithValue("@today", DateTime.Today);
      using SqliteDataReader r = command.ExecuteReader();
      string rows = "";
      // Walks every result set, so a script of several statements gives the rows of each one.
      do
         while ( r.Read() )
            rows += string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "-" : r.GetString(i))) + ";";
      while ( r.NextResult() );
      return rows;
   }

   private string[] Messages => context.GX_msglist.Select(m => m.gxTpr_Description).ToArray();
   private void Execute( string reason = "x", DateTime fchEmis = default ) => new prcgenerarcontradocumentos(context).execute(1, alta, 3, reason, fchEmis);

   [Fact]
   public void ExecuteSavesTheContraDocumentAndFlagsTheOriginal( )
   {
      Sql("INSERT INTO FEFactura VALUES (1, '2020-01-01 00:00:00', 3, 111, 'A', 40000, NULL, NULL, NULL, '2020-01-01 00:00:00', 'AC', 'x', 'y', 1, '2020-01-02 00:00:00', 1, 'A7', 0), (1, @today, 4, 0, '', 0, 0, '', 0, NULL, '', '', '', 0, NULL, 0, '', 0);"
         + "INSERT INTO FEReferencia VALUES (1, '2020-01-01 00:00:00', 3, 1, 0, 101, 'B', 55, 'r1', '2019-12-31 00:00:00'), (1, '2020-01-01 00:00:00', 3, 2, 0, NULL, NULL, NULL, 'r2', NULL);");
      // Document 4 already exists for today, so the new document takes FECabId 5. The original's
      // two lines are copied with their NULLs, and a third line carries the reason.
      Execute("UPDATE", alta.AddDays(4));
      Assert.Equal($"1|{today}|5|112|-|-|111|A|40000|2020-01-05 00:00:00|PF|-|-|0|-|0|CD-A7|-;", Sql("SELECT * FROM FEFactura WHERE FECabId = 5"));
      Assert.Equal($"1|{today}|5|1|0|101|B|55|r1|2019-12-31 00:00:00;1|{today}|5|2|0|-|-|-|r2|-;1|{today}|5|3|1|-|-|-|UPDATE|-;", Sql("SELECT * FROM FEReferencia WHERE FECabId = 5"));
      Assert.Equal("1;", Sql("SELECT FECompSolucionado FROM FEFactura WHERE FECabId = 3"));
      Assert.Equal(new[] {"&FEIDDocTipoCFE: 111&FEIDDOcSerie: A&FEIdDocNro:   40000"}, Messages);
   }

   [Fact]
   public void BlankReasonAndNoEmissionDateKeepTheDefaults( )
   {
      Sql("INSERT INTO FEFactura VALUES (1, @today, 1, 102, 'B', 7, NULL, NULL, NULL, '2020-01-01 00:00:00', 'AC', NULL, NULL, 0, NULL, 0, '', 0);");
      // A blank reason and DateTime.MinValue: type 102 becomes 101, the emission date stays the
      // original's, and the single line takes the default reason text.
      new prcgenerarcontradocumentos(context).execute(1, DateTime.Today, 1, " ", DateTime.MinValue);
      Assert.Equal($"1|{today}|2|101|-|-|102|B|7|2020-01-01 00:00:00|PF|-|-|0|-|0||-;", Sql("SELECT * FROM FEFactura WHERE FECabId = 2"));
      Assert.Equal($"1|{today}|2|1|1|-|-|-|Contra documento por error en IVA|-;", Sql("SELECT * FROM FEReferencia"));
   }

   [Fact]
   public void TypeOutsideTheFourWritesNothing( )
   {
      // Type 181 with the flag already 1: afterwards there is still one document, no line, and the
      // flag is unchanged.
      Sql(Original.Replace("111, 0", "181, 1"));
      Execute();
      Assert.Equal("1|0|1;", Sql("SELECT count(*), (SELECT count(*) FROM FEReferencia), FECompSolucionado FROM FEFactura"));
      Assert.Empty(Messages);
   }

   [Fact]
   public void FailedSaveIsRolledBack( )
   {
      // The new document will be FECabId 1 for today, and this row already holds its first line's
      // key, so Save fails on that line after inserting the document.
      Sql(Original + "INSERT INTO FEReferencia (EmpresaId, FEFechaAlta, FECabId, REFNroLinRef) VALUES (1, @today, 1, 1);");
      Execute();
      // An earlier message comes first; the counts show the inserted document was rolled back and
      // the original left unflagged.
      Assert.Equal("Error: Referencia already exists", Messages[1]);
      Assert.Equal("1|1|0;", Sql("SELECT count(*), (SELECT count(*) FROM FEReferencia), FECompSolucionado FROM FEFactura"));
   }

   [Fact]
   public void ExecuteSubmitWorksInTheBackground( )
   {
      Sql(Original);
      new prcgenerarcontradocumentos(context).executeSubmit(1, alta, 3, "x", DateTime.MinValue);
      string query = "SELECT FECabId, FEIDDocTipoCFE, FECompSolucionado FROM FEFactura ORDER BY FECabId";
      // Polls up to 50 times, 100 ms apart, for new document 1 of type 112 and the flagged
      // original.
      for ( int i = 0; i < 50 && Sql(query) != "1|112|-;3|111|1;"; i++ )
         Thread.Sleep(100);
      Assert.Equal("1|112|-;3|111|1;", Sql(query));
   }
}
