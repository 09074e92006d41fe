namespace RNOP.UIDS.CustomObjects
{
    /// <summary>
    /// 平台字典（plat_dict）的类型编号
    /// </summary>
    public enum DictType
    {
        /// <summary>告警类型（同CfgDataCategory.AlarmType）</summary>
        alarmType = 1,

        /// <summary>告警分类</summary>
        alarmCategory = 2,

        /// <summary>告警级别</summary>
        severity = 3,

        /// <summary>告警是否已清除</summary>
        isCleared = 5,

        /// <summary>告警是否已确认</summary>
        isAcked = 6,

        /// <summary>告警是否已派单</summary>
        isAssign = 7,

        /// <summary>场景类型（基站的scene_type1~3）</summary>
        SceneType = 39
    }
}
