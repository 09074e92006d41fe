-- Configuration the code looks up by a fixed key. Network data is the user's input and never ships.

-- 告警查询的结果列 (AlarmInfoQuery: mod_name QueryAlarm, one column per row)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('QueryAlarm', '网元标识', 'oid', 1, 1),
    ('QueryAlarm', '网元名称', 'obj_cnname', 1, 2),
    ('QueryAlarm', '网元层次', 'objlevel', 1, 3),
    ('QueryAlarm', '厂家', 'vendor', 1, 4),
    ('QueryAlarm', '告警编号', 'alarm_code', 1, 5),
    ('QueryAlarm', '告警内容', 'alarm_text', 1, 6),
    ('QueryAlarm', '告警类型', 'type', 1, 7),
    ('QueryAlarm', '告警级别', 'severity', 1, 8),
    ('QueryAlarm', '原始级别', 'orig_severity', 1, 9),
    ('QueryAlarm', '发生时间', 'occur_time', 1, 10),
    ('QueryAlarm', '清除时间', 'clear_time', 1, 11);
