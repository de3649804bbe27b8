/*
 * Paged list of devices returned for a device point.
 */
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.Device
{
    public class DevicePointDeviceInfoResponseTableModel : BaseTableResponseModel
    {
        public List<DevicePointDeviceInfoResponseTableData> data { get; set; }
    }
}
