using System.Data;
using RNOP.UIDS.CustomObjects;


namespace RNOP.UIDS.CDMA.Model.NeGroupData
{
    /// <summary>
    /// 按地市分组的网元数据
    /// </summary>
    public class CityGroupData : GroupData 
    {

        /// <summary>
        /// 获取条件下的类型对应的网元集合
        /// </summary>
        /// <param name="filter"></param>
        public override DataTable GetNeData(string filter)
        {
            //查询语句
            string sqlStr = @"select city_id,city_name,order_id from cfg_city";
    
            //添加用户条件            
            filter = filter + RNOP.UIDS.Model.Share.BaseData.LoginUser.Current.SqlCityIds;        

            //查询数据
            return GetNeData(sqlStr, filter, true);
        }

    }
}
