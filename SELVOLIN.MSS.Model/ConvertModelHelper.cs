/*
 * Turns a string dictionary from a request into pieces of SQL Server statements by reflecting over
 * the public properties of a model type T. The two filter builders walk T's properties and read
 * each matching dictionary value as "operator,operand[,operand...]". Each one appends a
 * parameterized condition to a where string that starts with " where 1=1 ", and also passes
 * paging, sorting, export and operator values as extra SqlParameters. The edit builder produces
 * either an insert column/values fragment or an update SET list plus key condition, and returns a
 * message when a required field is empty. None of the methods run SQL; callers combine the
 * returned fragments and parameters into their own statements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model
{
    /// <summary>
    /// @description：数据模型转换
    /// </summary>
    public class ConvertModelHelper
    {

        /// <summary>
        /// Whitelist of comparison keywords. A filter is built only when its leading token matches
        /// one of these exactly, and the match is case-sensitive.
        /// </summary>
        public static string[] ContrastOperators = { "=", "<>", ">", ">=", "<=", "<", "like", "not like", "in", "not in", "time_range" };

        /// <summary>
        /// @description：获取模型的所有字段名，以逗号分割
        /// </summary>
        public static string GetModeColumns<T>()
        {
            // The column order is the order GetProperties returns, which the runtime does not
            // promise to match declaration order.
            string columns = "";
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                columns = columns + "," + prop.Name;
            }
            // With no public properties, columns stays empty and Substring(1) throws; otherwise
            // this drops the leading comma, e.g. ",ID,Name" becomes "ID,Name".
            return columns.Substring(1);
        }

        /// <summary>
        /// @description：BaseTableRequestModel类型数据转model
        /// </summary>
        public static bool GetTableRequestModelData<T>(Dictionary<string, string> dict, out int pageIndex, out int pageSize, out String where, out SqlParameter[] parameters)
        {
            // Parameters are added in a fixed sequence: sort field, sort type, page index, page
            // size, then the filter parameters, then the four operator values.
            List<SqlParameter> parlist = new List<SqlParameter>();

            string sortField = "";
            if (dict.ContainsKey("sortField"))
            {
                // ContainsKey has already confirmed the key, so this lookup finds the entry; a
                // missing sortField falls back to ID, and a missing sortType to DESC.
                sortField = dict.FirstOrDefault(i => i.Key == "sortField").Value.ToString();
            }
            else
            { sortField = "ID"; }

            // Sort field and sort type are sent only as parameters and never placed in the SQL
            // text, so ordering is left to whatever query uses these parameters.
            parlist.Add(new SqlParameter("@sortField", sortField));


            string sortType = "";
            if (dict.ContainsKey("sortType"))
            {
                sortType = dict.FirstOrDefault(i => i.Key == "sortType").Value.ToString();
            }
            else
            { sortType = "DESC"; }
            parlist.Add(new SqlParameter("@sortType", sortType));

            // Missing paging keys give page 1 with 1000 rows, and both out values are assigned on
            // every path before the method returns.
            if (dict.ContainsKey("pageIndex"))
            {
                // int.Parse throws when the value is not numeric, so a bad pageIndex or pageSize
                // fails the whole call.
                pageIndex = int.Parse(dict.FirstOrDefault(i => i.Key == "pageIndex").Value.ToString());
            }
            else
            { pageIndex = 1; }
            // @pageIndex and @pageSize carry int values, while every other parameter built here
            // carries a string.
            parlist.Add(new SqlParameter("@pageIndex", pageIndex));

            if (dict.ContainsKey("pageSize"))
            {
                pageSize = int.Parse(dict.FirstOrDefault(i => i.Key == "pageSize").Value.ToString());
            }
            else
            { pageSize = 1000; }
            parlist.Add(new SqlParameter("@pageSize", pageSize));

            // Each condition added to whereStr begins with " and ", so the text can follow the "
            // where 1=1 " prefix built at the end.
            string whereStr = "";
             
            PropertyInfo[] properties = typeof(T).GetProperties();  
            foreach (PropertyInfo prop in properties)
            {
                // Only properties of T are considered, so dictionary keys with no matching
                // property are ignored and the set of filterable columns is fixed by the model
                // type.
                string propName = prop.Name;

                // Paging and sorting keys are not columns, so they never become filters.
                if(propName== "pageIndex"|| propName== "pageSize"|| propName== "sortField"|| propName== "sortType")
                {
                    continue;
                }
                if (!dict.ContainsKey(propName))
                {
                    continue;
                }
                string propValue= dict.FirstOrDefault(i => i.Key == propName).Value.ToString();
                if(string.IsNullOrEmpty(propValue))
                {
                    continue;
                }
                string compare="=";
                 // Split breaks on every comma: "like,abc" gives ["like","abc"], and "in,1,2,3"
                 // gives four parts, of which element 0 is the operator.
                 string[] strCompare= propValue.Split(',');
                // A value without a comma, or with an empty second part, is dropped. Plain "abc"
                // is ignored; only "=,abc" filters.
                if(strCompare==null|| strCompare.Count()<=1|| string.IsNullOrEmpty(strCompare[1]))
                {
                    continue;
                }
                compare=strCompare[0];
                // IndexOf compares exactly, so "LIKE" or " =" with a space is not in the list and
                // the property is skipped without error.
                if(Array.IndexOf(ContrastOperators, compare)<0)
                {
                    continue;
                }
                // For "like,abc" on a property Name the condition is " and Name like @Name" with
                // value "%abc%", a contains match; only strCompare[1] is used, so "like,a,b"
                // searches for "%a%".
                if(compare.ToLower()=="like"|| compare.ToLower()=="not like")
                {
                    // The property name is placed in the SQL text, but it always comes from T's
                    // properties, not from the dictionary keys.
                    whereStr += " and " + propName + " "+compare+" @" + propName ;
                    propValue=strCompare[1];
                    parlist.Add(new SqlParameter("@" + propName + "", "%"+propValue+"%"));
                }
                else if(compare.ToLower()=="in")
                {
                    // The value is split the same way as strCompare; "in,5" makes one parameter
                    // @P_1 and the clause " and P in (@P_1)".
                    string[] strIn= propValue.Split(',');
                    if(strIn==null||strIn.Count()<=0)
                    {
                        continue;
                    }

                     List<string> lstIn=new List<string> ();
                     // Starts at 1 because element 0 is the operator. "in,1,2" gives @A_1 and
                     // @A_2.
                     for(int i=1;i<strIn.Length;i++)
                     {
                         parlist.Add(new SqlParameter("@" + propName + "_"+i, strIn[i]));
                         lstIn.Add("@" + propName + "_"+i);
                     }
                    if(lstIn==null||lstIn.Count()<=0)
                    {
                        continue;
                    }
                    whereStr += " and " + propName + " in ("+string.Join(",",lstIn.ToArray())+")";
                
                }
                else if(compare.ToLower()=="not in")
                {
                    string[] strIn= propValue.Split(',');
                    if(strIn==null||strIn.Count()<=0)
                    {
                        continue;
                    }

                     List<string> lstIn=new List<string> ();
                     // Each property yields at most one condition, so the @P_1, @P_2 names from
                     // this loop cannot clash with those from another branch for the same
                     // property.
                     for(int i=1;i<strIn.Length;i++)
                     {
                         parlist.Add(new SqlParameter("@" + propName + "_"+i, strIn[i]));
                         lstIn.Add("@" + propName + "_"+i);
                     }
                    if(lstIn==null||lstIn.Count()<=0)
                    {
                        continue;
                     }
                    whereStr += " and " + propName + " not in ("+string.Join(",",lstIn.ToArray())+")";
                
                }
                else if(compare.ToLower()=="time_range")
                {
                    string[] strIn= propValue.Split(',');
                    // Needs exactly three parts, "time_range,start,end". The range includes both
                    // ends.
                    if(strIn==null||strIn.Count()!=3)
                    {
                        continue;
                     }             
                    // The bounds are passed as strings, so converting them to the column's type is
                    // left to SQL Server when it compares them.
                    parlist.Add(new SqlParameter("@" + propName + "_s", strIn[1]));
                    parlist.Add(new SqlParameter("@" + propName + "_e", strIn[2]));       
                    whereStr += " and ("+propName+ " >=@" + propName + "_s and "+propName+ " <=@" + propName + "_e) ";
                
                }
                else
                {
                    // Here the operator is written with no spaces around it, e.g.
                    // "A009003>=@A009003".
                    whereStr += " and " + propName + compare+"@" + propName + "";
                    // For "=,abc" the clause is " and Name=@Name" with value "abc"; parts after
                    // the second are dropped, so "=,a,b" compares with "a".
                    propValue=strCompare[1];
                    parlist.Add(new SqlParameter("@" + propName + "", propValue));
                }             
            }

            #region 表中附加字段-操作者数据权限
            // Operator, OperatorIP and interfacePath are always added, as empty strings when
            // absent, so a query may reference them whether or not the caller sent them.
            string Operator = "";
            if (dict.ContainsKey("Operator"))
            {
                Operator = dict.FirstOrDefault(i => i.Key == "Operator").Value.ToString();
            }
            parlist.Add(new SqlParameter("@Operator", Operator));

            string OperatorIP = "";
            if (dict.ContainsKey("OperatorIP"))
            {
                OperatorIP = dict.FirstOrDefault(i => i.Key == "OperatorIP").Value.ToString();
            }
            parlist.Add(new SqlParameter("@OperatorIP", OperatorIP));
 

            string interfacePath = "";
            if (dict.ContainsKey("interfacePath"))
            {
                interfacePath = dict.FirstOrDefault(i => i.Key == "interfacePath").Value.ToString();
            }
            parlist.Add(new SqlParameter("@interfacePath", interfacePath));

            // The default is "0", so permissions apply only when the caller sends exactly "True".
            string DepartPowers = "0";
            if (dict.ContainsKey("DepartPowers"))
            {
                DepartPowers = dict.FirstOrDefault(i => i.Key == "DepartPowers").Value.ToString();
            }
            parlist.Add(new SqlParameter("@DepartPowers", DepartPowers));
            // When permissions apply, rows are limited to the departments linked to the operator,
            // except for the "NHSYS" account.
            if (DepartPowers == "True" && Operator!= "NHSYS")
            {
                // This subquery refers to @Operator, which was added above on every path, so the
                // parameter always exists when this clause is present.
                whereStr += @" and C001ID In(select C001ID from A003,A004 where A003.A002ID=A004.A002ID and A004001=@Operator) ";
            }                           
            #endregion

            // With no filters and no department rule, where is just " where 1=1 ", which keeps
            // every row.
            parameters=parlist.ToArray();
            where = " where 1=1 " + whereStr;
            // The result is always true; a non-numeric paging value surfaces as an exception from
            // int.Parse, not as false.
            return true;
        }

          /// <summary>
        /// @description：BaseTableRequestModel类型数据转model
        /// </summary>
        public static bool GetExportTableRequestModelData<T>(Dictionary<string, string> dict, out String where, out SqlParameter[] parameters)
        {
            // Uses the same filter rules as the paged builder, but sends no paging or sort
            // parameters; it passes the export column keys and names through as @fieldKeys and
            // @fieldNames instead.
            List<SqlParameter> parlist = new List<SqlParameter>();

            string fieldKeys = "";
            if (dict.ContainsKey("fieldKeys"))
            {
                fieldKeys = dict.FirstOrDefault(i => i.Key == "fieldKeys").Value.ToString();

            }
            else
            { fieldKeys = ""; }

            // A missing fieldKeys or fieldNames is sent as an empty string.
            parlist.Add(new SqlParameter("@fieldKeys", fieldKeys));


            string fieldNames = "";
            if (dict.ContainsKey("fieldNames"))
            {
                fieldNames = dict.FirstOrDefault(i => i.Key == "fieldNames").Value.ToString();
            }
            else
            { fieldNames = ""; }
            parlist.Add(new SqlParameter("@fieldNames", fieldNames));
 

            string whereStr = "";
             
            PropertyInfo[] properties = typeof(T).GetProperties();  
            foreach (PropertyInfo prop in properties)
            {
                string propName = prop.Name;

                if(propName== "fieldKeys"|| propName== "fieldNames")
                {
                    continue;
                }
                if (!dict.ContainsKey(propName))
                {
                    continue;
                }
                string propValue= dict.FirstOrDefault(i => i.Key == propName).Value.ToString();
                if(string.IsNullOrEmpty(propValue))
                {
                    continue;
                }
                string compare="=";
                 // For a plain "abc", Split gives one part and compare stays "=", so the filter
                 // becomes " and Name=@Name" with value "abc".
                 string[] strCompare= propValue.Split(',');
                // Unlike the paged version, a value without a comma keeps "=" as the operator
                // and the whole value as its operand.
                if(strCompare!=null&& strCompare.Count()>1)
                {
                    compare=strCompare[0];
                    
                }
                // Because a lone value keeps "=", a value such as "like" with no comma becomes an
                // equality test against the text "like".
                if(Array.IndexOf(ContrastOperators, compare)<0)
                {
                    continue;
                }
                // This branch is reached only when a comma was present, so strCompare[1] exists
                // but may be empty; "like," searches for "%%", which matches any non-null value.
                if(compare.ToLower()=="like"|| compare.ToLower()=="not like")
                {
                    whereStr += " and " + propName + " "+compare+" @" + propName ;
                    propValue=strCompare[1];
                    parlist.Add(new SqlParameter("@" + propName + "", "%"+propValue+"%"));
                }
                else if(compare.ToLower()=="in")
                {
                    string[] strIn= propValue.Split(',');
                    if(strIn==null||strIn.Count()<=0)
                    {
                        continue;
                    }

                     List<string> lstIn=new List<string> ();
                     for(int i=1;i<strIn.Length;i++)
                     {
                         parlist.Add(new SqlParameter("@" + propName + "_"+i, strIn[i]));
                         lstIn.Add("@" + propName + "_"+i);
                     }
                    // Unlike in the paged builder, "in," passes the earlier checks here and yields
                    // one parameter @P_1 holding an empty string.
                    if(lstIn==null||lstIn.Count()<=0)
                    {
                        continue;
                    }
                    whereStr += " and " + propName + " in ("+string.Join(",",lstIn.ToArray())+")";
                
                }
                else if(compare.ToLower()=="not in")
                {
                    string[] strIn= propValue.Split(',');
                    if(strIn==null||strIn.Count()<=0)
                    {
                        continue;
                    }

                     List<string> lstIn=new List<string> ();
                     for(int i=1;i<strIn.Length;i++)
                     {
                         parlist.Add(new SqlParameter("@" + propName + "_"+i, strIn[i]));
                         lstIn.Add("@" + propName + "_"+i);
                     }
                    if(lstIn==null||lstIn.Count()<=0)
                    {
                        continue;
                     }
                    whereStr += " and " + propName + " not in ("+string.Join(",",lstIn.ToArray())+")";
                
                }
                else if(compare.ToLower()=="time_range")
                {
                    string[] strIn= propValue.Split(',');
                    // Empty bounds still count as parts, so "time_range,s," has three parts and
                    // passes with an empty end value.
                    if(strIn==null||strIn.Count()!=3)
                    {
                        continue;
                     }             
                    parlist.Add(new SqlParameter("@" + propName + "_s", strIn[1]));
                    parlist.Add(new SqlParameter("@" + propName + "_e", strIn[2]));                
                    whereStr += " and ("+propName+ " >=@" + propName + "_s and "+propName+ " <=@" + propName + "_e) ";
                
                }
                else
                {
                    whereStr += " and " + propName + compare+"@" + propName + "";
                    // strCompare has more than one part only when an operator was given, so
                    // "=,abc" gives "abc" and a plain "abc" keeps the whole string.
                    propValue=strCompare.Count()>1?strCompare[1]:propValue;
                    parlist.Add(new SqlParameter("@" + propName + "", propValue));
                }             
            }

            #region 表中附加字段-操作者数据权限
            // This block matches the paged builder's: the same four parameters and the same
            // department subquery, which applies only when DepartPowers is exactly "True".
            string Operator = "";
            if (dict.ContainsKey("Operator"))
            {
                Operator = dict.FirstOrDefault(i => i.Key == "Operator").Value.ToString();
            }
            parlist.Add(new SqlParameter("@Operator", Operator));

            string OperatorIP = "";
            if (dict.ContainsKey("OperatorIP"))
            {
                OperatorIP = dict.FirstOrDefault(i => i.Key == "OperatorIP").Value.ToString();
            }
            parlist.Add(new SqlParameter("@OperatorIP", OperatorIP));
 
            string interfacePath = "";
            if (dict.ContainsKey("interfacePath"))
            {
                interfacePath = dict.FirstOrDefault(i => i.Key == "interfacePath").Value.ToString();
            }
            parlist.Add(new SqlParameter("@interfacePath", interfacePath));

            // The default here is "False", while the paged version uses "0"; both disable the
            // permission filter.
            string DepartPowers = "False";
            if (dict.ContainsKey("DepartPowers"))
            {
                DepartPowers = dict.FirstOrDefault(i => i.Key == "DepartPowers").Value.ToString();
            }
            parlist.Add(new SqlParameter("@DepartPowers", DepartPowers));
            if (DepartPowers == "True" && Operator!= "NHSYS")
            {
                whereStr += @" and C001ID In(select C001ID from A003,A004 where A003.A002ID=A004.A002ID and A004001=@Operator) ";
            }                           
            #endregion

            parameters=parlist.ToArray();
            where = " where 1=1 " + whereStr;
            // Always returns true, like the paged builder.
            return true;
        }


        /// <summary>
        /// @description：BaseRequestModel类型数据转model
        /// </summary>
        public static String GetEditRequestModelData<T>(Dictionary<string, string> dict, string type, out String column, out SqlParameter[] parameters, out String where, string loginUser = "")
        {
            // keyCondition holds at most one " and ID=@ID" clause; columnList and columnValue
            // gather comma-prefixed pieces that are trimmed after the loop.
            string keyCondition = "";
            string columnList = "";
            string columnValue = "";

            List<SqlParameter> parlist = new List<SqlParameter>();

            // Type "S" is resolved here from ID. Any other type is kept as given, and later only
            // "A" builds an insert, so every other value, such as "M", builds an update.
            if (type == "S")
            {
                if (dict.ContainsKey("ID"))
                {
                    // ID greater than 0 means update. An ID of 0, a missing ID or a negative ID
                    // means insert. A non-numeric ID makes int.Parse throw.
                    if (int.Parse(dict.FirstOrDefault(i => i.Key == "ID").Value.ToString()) > 0)
                    {
                        type = "M";
                    }
                    else
                    {
                        type = "A";
                    }
                }
                else
                {
                    type = "A";
                }

            }

            PropertyInfo[] properties = typeof(T).GetProperties();  



            foreach (PropertyInfo prop in properties)
            {
                string propName = prop.Name;

                // Only keys present in the dictionary are written, so an update sets just the
                // columns that were sent and leaves the others unchanged.
                if (dict.ContainsKey(propName))
                {
                    string propValue = dict.FirstOrDefault(i => i.Key == propName).Value.ToString();

                    bool isRequired = false;
                    // Both values reset for each property. Without a Display attribute the error
                    // message is built with an empty name between the brackets.
                    string colDisplayName = "";
                    // Reads [Display] for the error message and IsRequired for validation.
                    prop.GetCustomAttributes(true)
                       .ToList()
                       .ForEach(attr =>
                       {
                           if (attr is DisplayAttribute)
                           {
                               DisplayAttribute att = attr as DisplayAttribute;
                               colDisplayName = att.Name;
                           }
                           // The attribute's Value decides, so a property marked with Value false
                           // is treated as optional.
                           if (attr is IsRequiredAttribute)
                           {
                               IsRequiredAttribute att = attr as IsRequiredAttribute;
                               isRequired = att.Value;
                           }
                       });

                    // A required field fails only when it is present but empty. A missing key
                    // skips the check.
                    if (isRequired == true && string.IsNullOrEmpty(propValue))
                    {
                        column = "";
                        where = "";
                        parameters = parlist.ToArray();
                        // The out values are set before returning here, so callers must check for
                        // a non-empty result before using them.
                        return "必填字段【"+ colDisplayName + "】为空值!";
                    }


                    // On insert, ID is left out of the column list. On update, ID becomes the key
                    // condition and is never in the SET list.
                    if (type == "A" && propName.ToUpper() != "ID")
                    {

                        columnList = columnList + "," + propName;
                        columnValue = columnValue + ",@" + propName;
                    }
                    else if (propName.ToUpper() == "ID")
                    {
                        // The name is compared in upper case, so a property named Id or id is also
                        // taken as the key.
                        keyCondition = " and " + propName + "=@" + propName;
                    }
                    else
                    {
                        // For an update, the pieces build the SET list, e.g. ",A=@A,B=@B", which
                        // is trimmed later to "A=@A,B=@B".
                        columnList = columnList + "," + propName + "=@" + propName;
                    }


                    // Every present field becomes a parameter, including ID.
                    parlist.Add(new SqlParameter("@" + propName + "", propValue));
                }
            }

            // Substring(1) drops the leading comma, and the length checks keep an empty list from
            // throwing.
            if (columnList.Length > 0)
            {
                columnList = columnList.Substring(1);
            }
            if (columnValue.Length > 0)
            {
                columnValue = columnValue.Substring(1);
            }
            // On update the audit columns are appended, e.g.
            // "A=@A,Updater=@loginUser,UpdateTime=getdate()", with getdate() evaluated by SQL
            // Server.
            if (type == "A")
            {
                // For example,
                // "(A009002,Creator,CreateTime)values(@A009002,@loginUser,getdate())". If only ID
                // is present, the list holds only Creator and CreateTime.
                column = "(" + columnList + (columnList.Length > 0 ? "," : "") + "Creator,CreateTime)values(" + columnValue + (columnValue.Length > 0 ? "," : "") + "@loginUser,getdate())";
                where = "";
            }
            else
            {
                // Without an ID the where clause is just " where 1=1 ", which matches every row.
                column = columnList + (columnList.Length > 0 ? "," : "") + "Updater=@loginUser,UpdateTime=getdate()";
                where = " where 1=1 " + keyCondition;
            }
            // A null loginUser is stored as "".
            parlist.Add(new SqlParameter("@loginUser", loginUser ?? ""));

          
            // @loginUser is added after all field parameters and serves as both the insert Creator
            // value and the update Updater value.
            parameters = parlist.ToArray();

            // An empty string means success; any other result is the required-field message, and
            // the out values should then not be used.
            return "";
        }
    }
}
