using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SELVOLIN.MSS.Common;
using SELVOLIN.MSS.Service;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Web;

namespace SELVOLIN.MSS.WebApi
{
    /// <summary>
    /// /api/{Service}/{Method}：建立服务类，按名称把 JSON 请求体的字段绑定到方法参数，调用并写出结果
    /// </summary>
    public class ApiHandler : IHttpHandler
    {
        /// <summary>
        /// ASP.NET may serve many requests with one instance, so per-request state must stay in
        /// locals.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            // The path must end in api/{Service}/{Method}: "/x/api/S/M" splits to 4 parts with
            // "api" at index 1, and 1 + 3 = 4.
            string[] parts = context.Request.Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            int api = Array.FindIndex(parts, p => p.Equals("api", StringComparison.OrdinalIgnoreCase));
            Type service = api < 0 || parts.Length != api + 3 ? null : typeof(CommonService).Assembly.GetTypes()
                .FirstOrDefault(t => t.IsPublic && t.IsClass && t.Name == parts[api + 1] && t.Namespace.StartsWith("SELVOLIN."));
            JObject body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                string text = reader.ReadToEnd();
                // DateParseHandling.None keeps date-like strings as strings until Bind converts
                // them to the parameter's type.
                body = string.IsNullOrWhiteSpace(text) ? new JObject()
                    : JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
            // Every parameter needs a body field, matched ignoring case, or a default. Among such
            // overloads, the one using the most fields wins, then the one with fewer parameters.
            MethodInfo method = service == null ? null : service.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.Name == parts[api + 2] && m.GetParameters().All(p => Field(body, p.Name) != null || p.IsOptional))
                .OrderByDescending(m => m.GetParameters().Count(p => Field(body, p.Name) != null))
                .ThenBy(m => m.GetParameters().Length)
                .FirstOrDefault();
            if (method == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            object[] args = method.GetParameters().Select(p => Bind(Field(body, p.Name), p)).ToArray();
            object result;
            try
            {
                // Instance methods get a new service object for each request.
                result = method.Invoke(method.IsStatic ? null : Activator.CreateInstance(service), args);
            }
            catch (TargetInvocationException e)
            {
                // Throw() never returns. It rethrows the method's own exception with its original
                // stack trace.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            context.Response.ContentType = "application/json; charset=utf-8";
            // A string result is written as it is, not JSON-encoded.
            context.Response.Write(result as string ?? JsonHelper.ToJson(result));
        }

        private static JToken Field(JObject body, string name)
        {
            return body.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        private static object Bind(JToken value, ParameterInfo parameter)
        {
            if (value == null)
            {
                return parameter.DefaultValue;
            }
            if (parameter.ParameterType == typeof(SqlParameter[]))
            {
                // Needs a JSON object of scalar values: {"id":5,"n":null} gives @id as int 5 and
                // @n as DBNull. Integers outside int range stay long.
                return ((JObject)value).Properties().Select(p => new SqlParameter(p.Name.StartsWith("@") ? p.Name : "@" + p.Name,
                    p.Value.Type == JTokenType.Integer && (long)p.Value >= int.MinValue && (long)p.Value <= int.MaxValue ? (object)(int)p.Value
                    : ((JValue)p.Value).Value ?? DBNull.Value)).ToArray();
            }
            return value.ToObject(parameter.ParameterType);
        }
    }
}
