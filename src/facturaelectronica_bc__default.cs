/*
 * Declares the data store helper class for the electronic invoice business component, with only an
 * empty constructor.
 */
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using GeneXus.Web;
using GeneXus.Application;
namespace GeneXus.Programs
{
   public partial class facturaelectronica_bc__default : GeneXus.Data.NTier.DataStoreHelperBase, IDataStoreHelper
   {

      public facturaelectronica_bc__default(  )
      {
      }

   }

}
