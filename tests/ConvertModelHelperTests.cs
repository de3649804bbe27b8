using SELVOLIN.MSS.Model;
using SELVOLIN.MSS.Model.System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace SELVOLIN.MSS.Tests
{
    public class ConvertModelHelperTests
    {
        private static object Param(SqlParameter[] parameters, string name)
        {
            return parameters.Single(p => p.ParameterName == name).Value;
        }

        [Fact]
        public void TableRequestBuildsWhereParametersAndPaging()
        {
            var dict = new Dictionary<string, string>
            {
                { "pageIndex", "2" }, { "pageSize", "5" }, { "sortField", "A004002" }, { "sortType", "ASC" },
                { "A004002", "like,Lee" }, { "A004007", ">=,1" }, { "A002001", "in,3,4" }, { "A004001", "plain" },
                { "A004005", "time_range,2024-01-01,2024-12-31" },
            };
            Assert.True(ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out int pageIndex, out int pageSize, out string where, out SqlParameter[] parameters));
            Assert.Equal(2, pageIndex);
            Assert.Equal(5, pageSize);
            Assert.StartsWith(" where 1=1 ", where);
            Assert.Contains(" and A004002 like @A004002", where);
            Assert.Contains(" and A004007>=@A004007", where);
            Assert.Contains(" and A002001 in (@A002001_1,@A002001_2)", where);
            Assert.Contains(" and (A004005 >=@A004005_s and A004005 <=@A004005_e) ", where);
            Assert.DoesNotContain("A004001", where);
            Assert.Equal("%Lee%", Param(parameters, "@A004002"));
            Assert.Equal("1", Param(parameters, "@A004007"));
            Assert.Equal("4", Param(parameters, "@A002001_2"));
            Assert.Equal("A004002", Param(parameters, "@sortField"));
            Assert.Equal("ASC", Param(parameters, "@sortType"));
            Assert.Equal(2, Param(parameters, "@pageIndex"));
            Assert.Equal(5, Param(parameters, "@pageSize"));
        }

        [Fact]
        public void TableRequestDefaultsAndDepartmentPowers()
        {
            var dict = new Dictionary<string, string> { { "Operator", "admin" }, { "DepartPowers", "True" }, { "A004007", "bogus,1" } };
            ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out int pageIndex, out int pageSize, out string where, out SqlParameter[] parameters);
            Assert.Equal(1, pageIndex);
            Assert.Equal(1000, pageSize);
            Assert.Equal("ID", Param(parameters, "@sortField"));
            Assert.Equal("DESC", Param(parameters, "@sortType"));
            Assert.DoesNotContain("A004007", where);
            Assert.Contains("C001ID In(select C001ID from A003,A004", where);

            dict["Operator"] = "NHSYS";
            ConvertModelHelper.GetTableRequestModelData<OperatorInfoRequestTableData>(dict, out pageIndex, out pageSize, out where, out parameters);
            Assert.Equal(" where 1=1 ", where);
        }
    }
}
