/*
 * Checks SQLHelper<T> and the context's sqlQueryString against the live database: a bulk insert of
 * B012 rows, a paged query that also reports the total row count, and the return of connections
 * after DataTable queries. Each test tags its rows with a new GUID, so reruns and other data do
 * not change what it counts.
 */
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace SELVOLIN.MSS.Tests
{
    public class SqlHelperTests
    {
        [Fact]
        public void BulkInsertWritesEveryRowWithItsValues()
        {
            // The "N" format gives 32 hex digits with no dashes.
            string mark = Guid.NewGuid().ToString("N");
            var rows = new List<B012>
            {
                new B012 { B012001 = mark, B012002 = "1", Creator = "bulk", CreateTime = new DateTime(2024, 5, 6, 7, 8, 9) },
                new B012 { B012001 = mark, B012002 = "2", B012008 = "长文本", Creator = "bulk", CreateTime = DateTime.Now, UpdateTime = DateTime.Now },
                new B012 { B012001 = mark, B012002 = "3", Creator = "bulk", CreateTime = DateTime.Now },
            };
            using (var db = new NHDbContext())
            {
                SQLHelper<B012>.BulkInsert(db, "B012", rows);
            }
            using (var db = new NHDbContext())
            {
                var back = db.B012.Where(r => r.B012001 == mark).OrderBy(r => r.B012002).ToList();
                Assert.Equal(new[] { "1", "2", "3" }, back.Select(r => r.B012002));
                // An explicit time comes back exactly, and an unset UpdateTime stays null.
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), back[0].CreateTime);
                Assert.Equal("长文本", back[1].B012008);
                Assert.Null(back[0].UpdateTime);
                // Each row gets its own identity value.
                Assert.Equal(3, back.Select(r => r.ID).Distinct().Count());
            }
        }

        [Fact]
        public void PagedQueryOfATableCountsWithAWhereOfNoLeadingSpace()
        {
            string mark = Guid.NewGuid().ToString("N");
            using (var db = new NHDbContext())
            {
                SQLHelper<B012>.BulkInsert(db, "B012", new List<B012> { new B012 { B012001 = mark, B012002 = "1", Creator = "x", CreateTime = DateTime.Now } });
                int total = 0;
                // The where clause begins with "where" and has no leading space. Sort and paging
                // come in as the named parameters.
                var rows = SQLHelper<B012>.sqlQueryString(db, "B012", "where B012001=@mark", ref total, new[] {
                    new SqlParameter("@mark", mark), new SqlParameter("@sortField", "ID"), new SqlParameter("@sortType", "ASC"),
                    new SqlParameter("@pageIndex", 1), new SqlParameter("@pageSize", 10) });
                Assert.Equal(1, total);
                Assert.Equal("1", rows.Single().B012002);
            }
        }

        [Fact]
        public void DataTableQueryGivesItsConnectionBack()
        {
            using (var db = new NHDbContext())
            {
                // With a pool of one connection and a three-second timeout, a query that kept its
                // connection would make the next one wait and fail.
                db.Database.Connection.ConnectionString += ";Max Pool Size=1;Connect Timeout=3";
                for (int i = 1; i <= 3; i++)
                {
                    Assert.Equal(i, Convert.ToInt32(db.Database.sqlQueryString("select " + i + " as n").Rows[0][0]));
                }
            }
        }
    }
}
