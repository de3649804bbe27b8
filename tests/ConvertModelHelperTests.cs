/*
 * Checks how ConvertModelHelper turns a request dictionary into SQL pieces: the where text, its
 * SqlParameter array and the paging values, plus the where text and parameters an export request
 * hands to an xlsx export. The table-request tests read those strings and parameters directly. The
 * export tests first seed a department and a person, and where needed an operator tied to that
 * department through a department group, then compare the workbook rows. Unique U() suffixes keep
 * each run's rows apart.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.Device;
using SELVOLIN.MSS.Model.System;
using SELVOLIN.MSS.Service.Device;
using SELVOLIN.MSS.Service.System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using static SELVOLIN.MSS.Tests.TestData;

namespace SELVOLIN.MSS.Tests
{
    public class ConvertModelHelperTests
    {
        /// <summary>
        /// Answers the Value of the parameter named name; Single throws when the name is missing or
        /// repeated, which fails the test.
        /// </summary>
        private static object Param(SqlParameter[] parameters, string name)
        {
            return parameters.Single(p => p.ParameterName == name).Value;
        }

        [Fact]
        public void TableRequestBuildsWhereParametersAndPaging()
        {
            // Filter values are an operator, a comma, then operands. "like,Lee" gives "A004002
            // like @A004002" with value %Lee%. ">=,1" gives A004007>=@A004007. "in,3,4" gives one
            // numbered parameter per operand, @A002001_1 and @A002001_2. time_range splits into _s
            // and _e bounds.
            var dict = new Dictionary<string, string>
            {
                { "pageIndex", "2" }, { "pageSize", "5" }, { "sortField", "A004002" }, { "sortType", "ASC" },
                { "A004002", "like,Lee" }, { "A004007", ">=,1" }, { "A002001", "in,3,4" }, { "A004001", "plain" },
                { "A004005", "time_range,2024-01-01,2024-12-31" },
            };
            // The method reports success with true and hands back page index, page size, where
            // text and parameters through out arguments.
            Assert.True(ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out int pageIndex, out int pageSize, out string where, out SqlParameter[] parameters));
            Assert.Equal(2, pageIndex);
            Assert.Equal(5, pageSize);
            Assert.StartsWith(" where 1=1 ", where);
            Assert.Contains(" and A004002 like @A004002", where);
            Assert.Contains(" and A004007>=@A004007", where);
            Assert.Contains(" and A002001 in (@A002001_1,@A002001_2)", where);
            Assert.Contains(" and (A004005 >=@A004005_s and A004005 <=@A004005_e) ", where);
            // "plain" has no operator prefix, and in a table request such a value is left out of
            // the where text. In the export test further down, a bare value still filters.
            Assert.DoesNotContain("A004001", where);
            Assert.Equal("%Lee%", Param(parameters, "@A004002"));
            Assert.Equal("1", Param(parameters, "@A004007"));
            Assert.Equal("4", Param(parameters, "@A002001_2"));
            Assert.Equal("A004002", Param(parameters, "@sortField"));
            Assert.Equal("ASC", Param(parameters, "@sortType"));
            // Paging and sort values are added as parameters too; the page values come back as
            // ints while the filter values stay strings.
            Assert.Equal(2, Param(parameters, "@pageIndex"));
            Assert.Equal(5, Param(parameters, "@pageSize"));
        }

        [Fact]
        public void TableRequestDefaultsAndDepartmentPowers()
        {
            // Without paging or sort keys the defaults are page 1, 1000 rows, sorted by ID DESC.
            // "bogus" is no known operator, so A004007 is dropped from the where text.
            var dict = new Dictionary<string, string> { { "Operator", "admin" }, { "DepartPowers", "True" }, { "A004007", "bogus,1" } };
            ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out int pageIndex, out int pageSize, out string where, out SqlParameter[] parameters);
            Assert.Equal(1, pageIndex);
            Assert.Equal(1000, pageSize);
            Assert.Equal("ID", Param(parameters, "@sortField"));
            Assert.Equal("DESC", Param(parameters, "@sortType"));
            Assert.DoesNotContain("A004007", where);
            // DepartPowers True with operator admin adds a C001ID In(...) subquery over A003 and
            // A004.
            Assert.Contains("C001ID In(select C001ID from A003,A004", where);

            // The same request for NHSYS adds no department clause and leaves only the base "
            // where 1=1 ".
            dict["Operator"] = "NHSYS";
            ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out pageIndex, out pageSize, out where, out parameters);
            Assert.Equal(" where 1=1 ", where);
        }

        [Fact]
        public void ExportRequestFiltersByAPlainValue()
        {
            // The U() suffix makes the person number unique, so the filter can match only the
            // person added here.
            string no = "P" + U();
            AddPerson(AddDepart(U()), no);
            // C002001 gets a bare value with no operator, yet the export holds only the header and
            // that one person, so export requests filter by plain values.
            var ps = Export<AccreditPersonRequestExportData>(out string where, "fieldKeys", "a.C002001", "fieldNames", "编号", "C002001", no);
            var rows = Xlsx(f => new AccreditPersonService().ExportAccreditPersonTable(where, ps, f, "admin", "", "", "http://web"));
            Assert.Equal(new[] { new[] { "编号" }, new[] { no } }, rows);
        }

        [Fact]
        public void ExportRequestKeepsTheOperatorsDepartments()
        {
            string u = U(), no = "P" + u;
            int depart = AddDepart(u);
            AddPerson(depart, no);
            var groups = new DepartGroupService();
            // A group is added and related to the seeded department, and a new operator is placed
            // in that group, which ties the operator to the person's department.
            var gp = Edit<DepartGroupDataRequestAddData>("A", out string gc, out _, "A002001", "G" + u);
            Ok(groups.AddDepartGroup(gc, gp, "admin", "", ""));
            int group;
            using (var db = new NHDbContext())
            {
                group = db.A002.Single(g => g.A002001 == "G" + u).ID;
            }
            Ok(groups.SaveDepartGroupRelatedDepart(group, depart.ToString(), "admin", "", ""));
            var op = Edit<OperatorInfoDataRequestAddData>("A", out string oc, out _, "A002ID", group.ToString(), "A004001", "op" + u, "A004002", "n",
                "A004005", "2024-01-01", "A004006", "2099-12-31", "A004007", "1");
            Ok(new OperatorInfoService().AddOperatorInfo(oc, op, "admin", "", ""));
            // With DepartPowers True for this operator, the person in the related department still
            // appears, so the department clause does not hide rows the operator may see.
            var ps = Export<AccreditPersonRequestExportData>(out string where, "fieldKeys", "a.C002001", "fieldNames", "编号", "C002001", "=," + no,
                "Operator", "op" + u, "DepartPowers", "True");
            var rows = Xlsx(f => new AccreditPersonService().ExportAccreditPersonTable(where, ps, f, "op" + u, "", "", "http://web"));
            Assert.Equal(new[] { new[] { "编号" }, new[] { no } }, rows);
        }
    }
}
