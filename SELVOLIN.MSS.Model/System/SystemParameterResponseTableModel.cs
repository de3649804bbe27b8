/*
 * Table response for system parameters; data holds one SystemParameterResponseGetData object, not
 * a list.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class SystemParameterResponseTableModel:BaseTableResponseModel
    {
        public SystemParameterResponseGetData data { get; set; }
    }
}
