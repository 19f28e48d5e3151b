// Caller of prcgenerarcontradocumentos on the datastore that GX_CONNECTION_DEFAULT names:
//   dotnet run --project example -- [submit] EmpresaId FEFechaAlta FECabId [REFRazonRef] [FEIDDocFchEmis]
// Dates are yyyy-MM-dd; a missing or empty FEIDDocFchEmis passes DateTime.MinValue.
using System;
using System.Globalization;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Programs;
using GeneXus.Web;

bool submit = args.Length > 0 && args[0] == "submit";
string[] a = submit ? args[1..] : args;
if ( a.Length < 3 )
{
   Console.Error.WriteLine("usage: [submit] EmpresaId FEFechaAlta FECabId [REFRazonRef] [FEIDDocFchEmis]");
   return 2;
}
DateTime date( string s ) => String.IsNullOrEmpty(s) ? DateTime.MinValue : DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
IGxContext context = new GxContext();
DataStoreUtil.LoadDataStores(context);
prcgenerarcontradocumentos procedure = new prcgenerarcontradocumentos(context);
if ( submit )
{
   procedure.executeSubmit(long.Parse(a[0]), date(a[1]), long.Parse(a[2]), a.Length > 3 ? a[3] : "", date(a.Length > 4 ? a[4] : ""));
   Console.WriteLine("Submitted; press Enter to end.");
   Console.ReadLine();
}
else
{
   procedure.execute(long.Parse(a[0]), date(a[1]), long.Parse(a[2]), a.Length > 3 ? a[3] : "", date(a.Length > 4 ? a[4] : ""));
}
foreach ( SdtMessages_Message message in context.GX_msglist )
{
   Console.WriteLine(message.gxTpr_Description);
}
context.CloseConnections();
return 0;
