/*
 * Reads every row of table B027 and returns them as a JSON string, wrapped in a response model
 * under its data property.
 */
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Context;
using SELVOLIN.MSS.IService.SignalingPush;
using SELVOLIN.MSS.Model.SignalingPush;
using System.Linq;

namespace SELVOLIN.MSS.Service.SignalingPush
{
    public class VideoSourceService : IVideoSourceService
    {
        public string GetVideoSourceRouteInfo()
        {
            using (NHDbContext context = new NHDbContext())
            {
                // ToList runs the query while the context is still open; an empty table gives an
                // empty list.
                var data = context.Database.SqlQuery<VideoSourceRouteInfoResponseData>("SELECT * FROM B027").ToList();
                return JsonHelper.JsonConvertString(new VideoSourceRouteInfoResponseModel() { data = data });
            }
        }
    }
}
