// Stand-in for the runtime of the GeneXus.* namespaces, which no registry serves: the members that
// this project calls. SQLite stands in for SQL Server: a statement runs as written, but that
// " WITH (NOLOCK)" is dropped and "SELECT TOP n ..." becomes "SELECT ... LIMIT n".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;
using GeneXus.Web;
using Microsoft.Data.Sqlite;

namespace GeneXus.Application
{
   public interface IGxContext
   {
      short Gx_err { get; set; }
      msglist GX_msglist { get; }
      IGxDataStore GetDataStore( string name );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext caller );
      void CommitDataStores( string name );
      void RollbackDataStores( string name );
      void CloseConnections( );
   }

   // Holds the datastore Default and the messages of the procedures that run on this context.
   public class GxContext : IGxContext
   {
      internal GxDataStore dsDefault;
      internal string theme;
      public short Gx_err { get; set; }
      public msglist GX_msglist { get; } = new msglist();
      public IGxDataStore GetDataStore( string name ) => dsDefault;
      public void SetDefaultTheme( string theme ) => this.theme = theme;

      // Takes the caller's datastore setting; the connection stays this context's own.
      public void SetSubmitInitialConfig( IGxContext caller ) => dsDefault.connectionString = ((GxContext)caller).dsDefault.connectionString;
      public void CommitDataStores( string name ) => dsDefault.End(true);
      public void RollbackDataStores( string name ) => dsDefault.End(false);
      public void CloseConnections( ) => dsDefault.Close();
   }
}

namespace GeneXus.Data
{
   public interface IGxDataStore { SmartCacheProvider SmartCacheProvider { get; } }

   // One connection, opened at the first statement; a statement with no open transaction begins one.
   public class GxDataStore : IGxDataStore
   {
      internal string connectionString;
      private SqliteConnection connection;
      private SqliteTransaction transaction;
      public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

      internal SqliteCommand Command( string stmt )
      {
         if ( connection == null )
            (connection = new SqliteConnection(connectionString)).Open();
         transaction ??= connection.BeginTransaction();
         stmt = Regex.Replace(stmt.Replace(" WITH (NOLOCK)", ""), @"^SELECT TOP (\d+) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
         return new SqliteCommand(stmt, connection, transaction);
      }

      internal void End( bool commit )
      {
         if ( commit ) transaction?.Commit(); else transaction?.Rollback();
         transaction = null;
      }

      // What is not committed is rolled back.
      internal void Close( )
      {
         connection?.Dispose();
         connection = null;
         transaction = null;
      }
   }

   public class SmartCacheProvider
   {
      private readonly Dictionary<string, DateTime> updated = new Dictionary<string, DateTime>();
      public void SetUpdated( string table ) => updated[table] = DateTime.Now;
   }

   [Flags]
   public enum GxErrorMask { GX_NOMASK = 0, GX_MASKLOOPLOCK = 1 }

   public enum GxCacheFrequency { OFF }

   public static class DataStoreUtil
   {
      // The datastore Default takes its connection string from the setting GX_CONNECTION_DEFAULT.
      public static void LoadDataStores( IGxContext context ) => ((GxContext)context).dsDefault = new GxDataStore { connectionString = Environment.GetEnvironmentVariable("GX_CONNECTION_DEFAULT") };
   }
}

namespace GeneXus.Data.NTier.ADO
{
   public class CursorDef
   {
      internal string stmt;
      internal Object[] parms;

      // The arguments that are not kept take no part in this stand-in.
      public CursorDef( string name, string stmt, bool b1, GxErrorMask mask, bool b2, IDataStoreHelper helper, Object[] parms, int rows, GxCacheFrequency cache, bool b3, bool b4 ) : this(name, stmt, mask, parms) { }
      public CursorDef( string name, string stmt, GxErrorMask mask, Object[] parms ) { this.stmt = stmt; this.parms = parms; }
   }
}

namespace GeneXus.Data.NTier
{
   public interface ICursor { }

   public interface IFieldGetter
   {
      long getLong( int i );
      int getInt( int i );
      short getShort( int i );
      bool getBool( int i );
      DateTime getGXDate( int i );
      string getString( int i );
      bool wasNull( int i );
   }

   public interface IFieldSetter
   {
      void SetParameter( int i, Object value );
      void setNull( int i, SqlDbType type );
   }

   public interface IDataStoreHelper
   {
      ICursor[] getCursors( );
      void getResults( int cursor, IFieldGetter rslt, Object[] buf );
      void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
   }

   public interface IDataStoreProvider
   {
      void execute( int cursor, Object[] parms );
      void readNext( int cursor );
      int getStatus( int cursor );
      void close( int cursor );
   }

   public class DataStoreHelperBase { }

   // A statement: it binds its parameters, and gives the columns of the row read (from 1; NULL
   // gives the empty value).
   public class Cursor : ICursor, IFieldGetter, IFieldSetter
   {
      internal CursorDef def;
      internal SqliteCommand command;
      internal SqliteDataReader reader;
      internal int status;

      public Cursor( CursorDef def ) { this.def = def; }

      // Parameter i takes the name of the cursor's i-th parameter definition.
      public void SetParameter( int i, Object value ) => command.Parameters.AddWithValue((string)((Object[])def.parms[i - 1])[0], value);
      public void setNull( int i, SqlDbType type ) => SetParameter(i, DBNull.Value);
      public long getLong( int i ) => get<long>(i);
      public int getInt( int i ) => get<int>(i);
      public short getShort( int i ) => get<short>(i);
      public bool getBool( int i ) => get<bool>(i);
      public DateTime getGXDate( int i ) => get<DateTime>(i);
      public string getString( int i ) => get<string>(i) ?? "";
      public bool wasNull( int i ) => reader.IsDBNull(i - 1);
      private T get<T>( int i ) => wasNull(i) ? default : reader.GetFieldValue<T>(i - 1);
   }

   public class ForEachCursor : Cursor { public ForEachCursor( CursorDef def ) : base(def) { } }
   public class UpdateCursor : Cursor { public UpdateCursor( CursorDef def ) : base(def) { } }

   // Runs a helper's cursors on the datastore Default. Status: 0 a row was read or the statement
   // ran, 101 no (more) rows, 1 an insert found its key taken.
   public class DataStoreProvider : IDataStoreProvider
   {
      private readonly GxDataStore ds;
      private readonly IDataStoreHelper helper;
      private readonly Cursor[] cursors;
      private readonly Object[][] buffers;

      public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
      {
         ds = (GxDataStore)context.GetDataStore("Default");
         this.helper = helper;
         this.buffers = buffers;
         cursors = helper.getCursors().Cast<Cursor>().ToArray();
      }

      public void execute( int cursor, Object[] parms )
      {
         Cursor c = cursors[cursor];
         c.command = ds.Command(c.def.stmt);
         helper.setParameters(cursor, c, parms);
         try
         {
            c.status = 0;
            if ( c is ForEachCursor )
            {
               c.reader = c.command.ExecuteReader();
               readNext(cursor);
            }
            else
               c.command.ExecuteNonQuery();
         }
         catch ( SqliteException e ) when ( e.SqliteExtendedErrorCode == 1555 ) // SQLITE_CONSTRAINT_PRIMARYKEY
         {
            c.status = 1;
         }
      }

      public void readNext( int cursor )
      {
         Cursor c = cursors[cursor];
         c.status = c.reader.Read() ? 0 : 101;
         if ( c.status == 0 )
            helper.getResults(cursor, c, buffers[cursor]);
      }

      public int getStatus( int cursor ) => cursors[cursor].status;

      public void close( int cursor )
      {
         cursors[cursor].reader?.Dispose();
         cursors[cursor].command?.Dispose();
      }
   }
}

namespace GeneXus.Procedure
{
   public class GXProcedure
   {
      protected IGxContext context;
      protected bool IsMain;
      protected msglist GX_msglist => context.GX_msglist;

      public virtual void initialize( ) { }
      // The caller's process goes on: there is nothing to end here.
      protected void exitApplication( ) { }
   }
}

namespace GeneXus.Web
{
   public class SdtMessages_Message { public string gxTpr_Description { get; set; } }

   public class msglist : List<SdtMessages_Message>
   {
      public void addItem( string text ) => Add(new SdtMessages_Message { gxTpr_Description = text });
      // Counts from 1.
      public SdtMessages_Message Item( int i ) => this[i - 1];
   }
}

namespace GeneXus.Utils
{
   public static class StringUtil
   {
      // Right-aligned to length.
      public static string Str( decimal value, int length, int decimals ) => value.ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);
      public static string RTrim( string s ) => (s ?? "").TrimEnd();
      public static string StringReplace( string s, string from, string to ) => s.Replace(from, to);
   }

   public static class DateTimeUtil { public static DateTime Today( IGxContext context ) => DateTime.Today; }
   public static class GXUtil { public static void SaveToEventLog( string source, Exception e ) => Console.Error.WriteLine(source + ": " + e); }

   public class GXBCLevelCollection<T> : List<T>
   {
      // Index 0 appends; another index counts from 1.
      public void Add( T item, int index ) => Insert(index == 0 ? Count : index - 1, item);
   }

   // Base of the SDTs, whose state is their fields gxTv_[class]_[name]: values, _N null
   // indicators, Mode and level collections.
   public class GxUserType
   {
      protected IGxContext context;
      private string Prefix => "gxTv_" + GetType().Name + "_";

      // Without includeState, Mode and the _N fields are left out.
      public string ToXml( bool includeHeader, bool includeState, string name, string ns )
      {
         return (includeHeader ? "<?xml version=\"1.0\" encoding=\"utf-8\"?>" : "") + ToXElement(includeState, XNamespace.Get(ns) + name).ToString(SaveOptions.DisableFormatting);
      }

      private XElement ToXElement( bool includeState, XName name ) => new XElement(name,
         from f in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
         let n = f.Name.Replace(Prefix, "")
         where f.Name.StartsWith(Prefix) && (includeState || !(n == "Mode" || n.EndsWith("_N")))
         select new XElement(name.Namespace + n, f.GetValue(this) is IList items ? items.Cast<GxUserType>().Select(i => i.ToXElement(includeState, name.Namespace + i.GetType().Name)) : f.GetValue(this)));

      // Level items are made anew with this SDT's context.
      public void FromXml( string xml, string ns ) => FromXElement(XElement.Parse(xml));

      private void FromXElement( XElement e )
      {
         foreach ( XElement c in e.Elements() )
         {
            FieldInfo f = GetType().GetField(Prefix + c.Name.LocalName, BindingFlags.Instance | BindingFlags.NonPublic);
            if ( f.GetValue(this) is IList items )
            {
               items.Clear();
               foreach ( XElement ie in c.Elements() )
               {
                  GxUserType item = (GxUserType)Activator.CreateInstance(f.FieldType.GetGenericArguments()[0], context);
                  item.FromXElement(ie);
                  items.Add(item);
               }
            }
            else
               f.SetValue(this, Convert.ChangeType(c.Value, f.FieldType, CultureInfo.InvariantCulture));
         }
      }
   }
}
