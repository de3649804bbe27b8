/*
 * Table response holding a list of DisabledFieldResponseTableData rows. The list stays null until
 * it is assigned.
 */
using SELVOLIN.MSS.Common;
using System.Collections.Generic;

namespace SELVOLIN.MSS.Model.Permission
{
    public class DisabledFieldResponseTableModel : BaseTableResponseModel
    {
        public List<DisabledFieldResponseTableData> data { get; set; }
    }
}
