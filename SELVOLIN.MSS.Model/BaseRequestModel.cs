/*
 * Defines the request envelopes. BaseRequestModel holds the appKey, apiVersion and sign strings,
 * and each *Model subclass adds a typed data payload on top of them. The payload classes carry a
 * single id, a string of Ids, export field keys and names, or nothing at all.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：共用机制-基类-请求模型
    /// </summary>
    public class BaseRequestModel
    {
        public string appKey { get; set; }
        public string apiVersion { get; set; }
        public string sign { get; set; }
    }

        /// <summary>
        /// Stands alone as an ID holder. It does not derive from BaseRequestModel, so it has no
        /// appKey, apiVersion or sign.
        /// </summary>
        public class BaseRequestDataID
    {
        public int ID { get; set; }
    }   
        public class BaseRequestDataExportFields
    {
        public string fieldKeys { get; set; }
        public string fieldNames { get; set; }
    }
    public class BaseRequestDataByIdModel : BaseRequestModel
    {
        public BaseRequestDataById data { get; set; }
    }

    public class BaseRequestDataById
    {
        public int id { get; set; }
    }
     public class BaseRequestDataEmptyModel : BaseRequestModel
    {
        public BaseRequestDataEmpty data { get; set; }
    }

    /// <summary>
    /// Declares no members, so a request built with it is distinguished only by its envelope
    /// fields.
    /// </summary>
    public class BaseRequestDataEmpty
    {
       
    }
    public class BaseRequestDataDeleteByIdsModel : BaseRequestModel
    {
        public BaseRequestDataDeleteByIds data { get; set; }
    }

    public class BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// Several ids travel in one string. The model itself sets no separator or format for them.
        /// </summary>
        public string Ids { get; set; }
    }
}
