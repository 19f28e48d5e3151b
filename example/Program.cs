// Caller of prcgenerarcontradocumentos: [submit] EmpresaId FEFechaAlta FECabId [REFRazonRef] [FEIDDocFchEmis]
using System;
using System.Linq;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Programs;
using GeneXus.Web;

bool submit = args.Length > 0 && args[0] == "submit";
// Drops the submit word and pads with two empty strings, so an omitted reason or emission date
// reads as "": "1 2020-01-01 3" gives {"1", "2020-01-01", "3", "", ""}.
string[] a = args.Skip(submit ? 1 : 0).Concat(new[] {"", ""}).ToArray();
// An empty date becomes DateTime.MinValue; any other text must match yyyy-MM-dd, or ParseExact
// throws.
DateTime date( string s ) => s == "" ? DateTime.MinValue : DateTime.ParseExact(s, "yyyy-MM-dd", null);
IGxContext context = new GxContext();
// Reads the connection string from GX_CONNECTION_DEFAULT; this must happen before a procedure uses
// the context.
DataStoreUtil.LoadDataStores(context);
if ( submit )
{
   new prcgenerarcontradocumentos(context).executeSubmit(long.Parse(a[0]), date(a[1]), long.Parse(a[2]), a[3], date(a[4]));
   Console.WriteLine("Submitted; press Enter to end.");
   Console.ReadLine();
}
else
   new prcgenerarcontradocumentos(context).execute(long.Parse(a[0]), date(a[1]), long.Parse(a[2]), a[3], date(a[4]));
foreach ( SdtMessages_Message message in context.GX_msglist )
   Console.WriteLine(message.gxTpr_Description);
context.CloseConnections();
