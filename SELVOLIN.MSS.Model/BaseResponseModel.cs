/*
 * Defines the response envelope. Every BaseResponseModel starts with status 0 and message
 * "00000003" from its constructor, and subclasses add a data payload.
 */
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：共用机制-基类-返回模型
    /// </summary>
    public class BaseResponseModel
    {
        public BaseResponseModel() {

            // Status and message are preset, so an instance whose fields are never assigned still
            // carries these values.
            status= 0;
             message = "00000003";
        }
        
        public int status { get; set; }

        public string message { get; set; }     
    }

    public class BaseResponseDataID
    {
        public int ID { get; set; }
    }   
    public class BaseResponseDataEmptyModel : BaseResponseModel
    {
        public BaseResponseDataEmpty data { get; set; }
    }

    public class BaseResponseDataEmpty
    {
       
    }
}
