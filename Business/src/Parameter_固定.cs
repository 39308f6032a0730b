using System.Collections.Generic;

namespace Business
{
   /// <summary>
   /// Fixed lists of choices used by query filters.
   /// </summary>
   public class Parameter_固定
    {
        /// <summary>
        /// Returns a new list on every call, so callers may change it freely.
        /// </summary>
        public IList<string> Get_数字关系运算符()
        {
            List<string> zs = new List<string>();
            zs.Add("<>");
            zs.Add(">");
            zs.Add("=");
            zs.Add("<");
            zs.Add(">=");
            zs.Add("<=");

            return zs;
        }
    }
}
