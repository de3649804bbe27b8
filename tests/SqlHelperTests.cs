using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.Entity.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SELVOLIN.MSS.Tests
{
    public class SqlHelperTests
    {
        [Fact]
        public void BulkInsertWritesEveryRowWithItsValues()
        {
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
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), back[0].CreateTime);
                Assert.Equal("长文本", back[1].B012008);
                Assert.Null(back[0].UpdateTime);
                Assert.Equal(3, back.Select(r => r.ID).Distinct().Count());
            }
        }
    }
}
