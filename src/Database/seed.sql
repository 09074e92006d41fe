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

-- Performance counters (DataQuery/PmQuery, KPIBase and the 新掉话分析 modules): Huawei (vendor 1) version 6, 1X.
-- Counter definitions: table_name without the granularity suffix (_3 hourly, _bh_3 busy hour); unit_id 6 = percent.
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0060400000001', 1, 6, 'perf_sector_1x_c_hw_v6', '呼叫尝试次数', 'F0001', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000003', 1, 6, 'perf_sector_1x_c_hw_v6', '呼叫建立成功率(%)', 'F0003', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060400000011', 1, 6, 'perf_sector_1x_c_hw_v6', '切换成功率(%)', 'F0011', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060400000012', 1, 6, 'perf_sector_1x_c_hw_v6', '切换请求次数(软+硬)', 'F0012', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000016', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH话务量(不含切换)(话音)', 'F0016', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000020', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH掉话次数', 'F0020', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000021', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH掉话率(%)', 'F0021', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060400000108', 1, 6, 'perf_sector_1x_c_hw_v6', 'CE,PP和WC导致拥塞次数', 'F0108', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000109', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH拥塞率(%)', 'F0109', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060500000001', 1, 6, 'perf_carr_1x_c_hw_v6', 'CE导致拥塞次数', 'F0001', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000002', 1, 6, 'perf_carr_1x_c_hw_v6', 'PP导致拥塞次数', 'F0002', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000003', 1, 6, 'perf_carr_1x_c_hw_v6', 'WC导致拥塞次数', 'F0003', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000004', 1, 6, 'perf_carr_1x_c_hw_v6', 'TCH占用请求次数', 'F0004', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000010', 1, 6, 'perf_carr_1x_c_hw_v6', 'TCH掉话次数', 'F0010', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000011', 1, 6, 'perf_carr_1x_c_hw_v6', '弱覆盖掉话次数', 'F0011', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000012', 1, 6, 'perf_carr_1x_c_hw_v6', '干扰掉话次数', 'F0012', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000013', 1, 6, 'perf_carr_1x_c_hw_v6', '切换失败掉话次数', 'F0013', 'L00605', null, 1, 1, 1, 1);

-- Hourly perf table of each vendor, version, level (L00604 sector, L00605 carrier) and service type (0 = 1X)
insert into plat_vendor_table (vendor_id, version_id, level_id, perf_table, cdl_table, service_type) values
    (1, 6, 'L00604', 'perf_sector_1x_c_hw_v6_3', 'cdl_raw_1x_[cityId]_hwv6', 0),
    (4, 32, 'L00604', null, 'cdl_raw_1x_[cityId]_atl32', 0),
    (1, 6, 'L00605', 'perf_carr_1x_c_hw_v6_3', null, 0);

-- Analysis configuration groups (KPIBase.GetConfigFields: content = display name, alias = counter id);
-- vendor_id 0 for every vendor, otherwise the vendor's own counters
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('NewCallDrop_CallDropTopN', 0, 0, '业务信道话务量', 'MC0060400000016'),
    ('NewCallDrop_CallDropTopN', 0, 0, '业务信道掉话次数', 'MC0060400000020'),
    ('NewCallDrop_CallDropTopN', 0, 0, '业务信道掉话率(%)', 'MC0060400000021'),
    ('NewCallDrop_CallSuccessRateTopN', 0, 0, '业务信道话务量', 'MC0060400000016'),
    ('NewCallDrop_CallSuccessRateTopN', 0, 0, '呼叫尝试次数', 'MC0060400000001'),
    ('NewCallDrop_CallSuccessRateTopN', 0, 0, '呼叫建立成功率(%)', 'MC0060400000003'),
    ('NewCallDrop_SwitchTopN', 0, 0, '业务信道话务量', 'MC0060400000016'),
    ('NewCallDrop_SwitchTopN', 0, 0, '切换请求次数', 'MC0060400000012'),
    ('NewCallDrop_SwitchTopN', 0, 0, '切换成功率(%)', 'MC0060400000011'),
    ('NewCallDrop_LowSwitchRate', 0, 0, '切换请求次数', 'MC0060400000012'),
    ('NewCallDrop_LowSwitchRate', 0, 0, '切换成功率(%)', 'MC0060400000011'),
    ('NewCallDrop_CongestionTopN_Show', 0, 0, '业务信道话务量', 'MC0060400000016'),
    ('NewCallDrop_CongestionTopN_Show', 0, 0, '业务信道拥塞次数', 'MC0060400000108'),
    ('NewCallDrop_CongestionTopN_Show', 0, 0, '业务信道拥塞率(%)', 'MC0060400000109'),
    ('NewCallDrop_CongestionTopN_Condition', 0, 0, '业务信道拥塞次数', 'MC0060400000108'),
    ('NewCallDrop_CongestionTopN_Condition', 0, 0, '业务信道拥塞率(%)', 'MC0060400000109'),
    ('NewCallDrop_CongestionReason', 1, 6, 'CE拥塞次数', 'MC0060500000001'),
    ('NewCallDrop_CongestionReason', 1, 6, 'PP拥塞次数', 'MC0060500000002'),
    ('NewCallDrop_CongestionReason', 1, 6, 'WC拥塞次数', 'MC0060500000003'),
    ('NewCallDrop_CongestionReason_Related', 1, 6, '业务信道占用请求次数', 'MC0060500000004'),
    ('DropReasonModule', 1, 6, '弱覆盖掉话次数', 'MC0060500000011'),
    ('DropReasonModule', 1, 6, '干扰掉话次数', 'MC0060500000012'),
    ('DropReasonModule', 1, 6, '切换失败掉话次数', 'MC0060500000013'),
    ('DropReasonModule_Condition', 1, 6, '业务信道掉话次数', 'MC0060500000010');

-- Busy hours: what a query does when the real busy hours it asked for are missing (BusyHourHelper)
insert into cfg_app_config (app_key, app_value, remark) values
    ('LackRealBusyHourPolicy', 'ResultInEmpty', '查不到实际忙时: ResultInEmpty 结果为空, ResultInAllDayData 取忙时表全部数据, UseDefaultCTBusyHour 用10点和20点');

-- Special congestion (CongestionModule, ResourceAlys, PCFSpeedHigh): Huawei (vendor 1) v6, TORTAVIA (2) v3,
-- Alcatel-Lucent (4) v32. Carrier counters, summed by related_sector; table_name without the granularity suffix.
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0060500000201', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '话务量强度(Erl)', 'F0001', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000211', 1, 6, 'perf_carr_1x_c_hw_v6_part2', 'CE不足导致前向SCH降速次数', 'F0011', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000212', 1, 6, 'perf_carr_1x_c_hw_v6_part2', 'WalshCode不足导致前向SCH降速次数', 'F0012', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000213', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向Abis带宽不足导致前向SCH降速次数', 'F0013', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000214', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '功率不足导致前向SCH降速次数', 'F0014', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000221', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到1X成功次数', 'F0021', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000222', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到2X成功次数', 'F0022', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000223', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到4X成功次数', 'F0023', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000224', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到8X成功次数', 'F0024', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000225', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到16X成功次数', 'F0025', 'L00605', null, 1, 1, 1, 1),
    ('MC0060500000226', 1, 6, 'perf_carr_1x_c_hw_v6_part2', '前向SCH降速到32X成功次数', 'F0026', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000001', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'CE不足导致拥塞的比例', 'F0001', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000002', 2, 3, 'perf_carr_1x_c_tortavia_v3', '前向功率不足导致拥塞的比例', 'F0002', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000003', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'TCH话务量(Erl)', 'F0003', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000004', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'WalshCode不足导致拥塞的比例', 'F0004', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000011', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'CE不足导致SCH降速次数', 'F0011', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000012', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'WalshCode不足导致SCH降速次数', 'F0012', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000013', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'Abis链路容量不足导致SCH降速次数', 'F0013', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000014', 2, 3, 'perf_carr_1x_c_tortavia_v3', '功率不足导致SCH降速次数', 'F0014', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000022', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'SCH降速到2X成功次数', 'F0022', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000023', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'SCH降速到4X成功次数', 'F0023', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000024', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'SCH降速到8X成功次数', 'F0024', 'L00605', null, 1, 1, 1, 1),
    ('MC0260500000025', 2, 3, 'perf_carr_1x_c_tortavia_v3', 'SCH降速到16X成功次数', 'F0025', 'L00605', null, 1, 1, 1, 1),
    ('MC0460500000001', 4, 32, 'perf_carr_1x_c_atl_v32', 'CE,PP和WC导致拥塞次数', 'F0001', 'L00605', null, 1, 1, 1, 1),
    ('MC0460500000002', 4, 32, 'perf_carr_1x_c_atl_v32', 'TCH话务量(不含切换)(Erl)', 'F0002', 'L00605', null, 1, 1, 1, 1),
    ('MC0162870529724', 1, 6, 'perf_bsc_1x_c_hw_v6', 'PCF和BSC之间前向数据量(KB)', 'F0001', 'L00602', null, 1, 1, 1, 1);

-- 拥塞分析 (CongestionAnalysisBase.GetConfigFields): content = the name each vendor's analysis reads, alias = counter id
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('CongestionAnalysis', 1, 6, '业务信道分配请求次数', 'MC0060500000004'),
    ('CongestionAnalysis', 1, 6, '信道不足', 'MC0060500000001'),
    ('CongestionAnalysis', 1, 6, '前向功率不足', 'MC0060500000002'),
    ('CongestionAnalysis', 1, 6, 'WALSH不足', 'MC0060500000003'),
    ('CongestionAnalysis', 1, 6, '话务量强度', 'MC0060500000201'),
    ('CongestionAnalysis', 2, 3, 'CE不足', 'MC0260500000001'),
    ('CongestionAnalysis', 2, 3, '前向功率不足', 'MC0260500000002'),
    ('CongestionAnalysis', 2, 3, 'TCH话务量', 'MC0260500000003'),
    ('CongestionAnalysis', 2, 3, 'WalshCode不足', 'MC0260500000004'),
    ('CongestionAnalysis', 4, 32, 'CE,PP和WC导致拥塞次数', 'MC0460500000001'),
    ('CongestionAnalysis', 4, 32, 'TCH话务量(不含切换)', 'MC0460500000002');

-- 数据业务资源分析 (ResourceAlysHW/ResourceAlysTORTAVIA): mod_name ResourceAlys_COUNTER_<vendor_id>_<version_id>,
-- item_text = the resource or the rate the SCH was reduced to, item_value = counter id
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('ResourceAlys_COUNTER_1_6', 'CE', 'MC0060500000211', 1, 1),
    ('ResourceAlys_COUNTER_1_6', 'WalshCode', 'MC0060500000212', 1, 2),
    ('ResourceAlys_COUNTER_1_6', 'Abis', 'MC0060500000213', 1, 3),
    ('ResourceAlys_COUNTER_1_6', 'Power', 'MC0060500000214', 1, 4),
    ('ResourceAlys_COUNTER_1_6', '1X', 'MC0060500000221', 1, 5),
    ('ResourceAlys_COUNTER_1_6', '2X', 'MC0060500000222', 1, 6),
    ('ResourceAlys_COUNTER_1_6', '4X', 'MC0060500000223', 1, 7),
    ('ResourceAlys_COUNTER_1_6', '8X', 'MC0060500000224', 1, 8),
    ('ResourceAlys_COUNTER_1_6', '16X', 'MC0060500000225', 1, 9),
    ('ResourceAlys_COUNTER_1_6', '32X', 'MC0060500000226', 1, 10),
    ('ResourceAlys_COUNTER_2_3', 'CE', 'MC0260500000011', 1, 1),
    ('ResourceAlys_COUNTER_2_3', 'WalshCode', 'MC0260500000012', 1, 2),
    ('ResourceAlys_COUNTER_2_3', 'Abis', 'MC0260500000013', 1, 3),
    ('ResourceAlys_COUNTER_2_3', 'Power', 'MC0260500000014', 1, 4),
    ('ResourceAlys_COUNTER_2_3', '2X', 'MC0260500000022', 1, 5),
    ('ResourceAlys_COUNTER_2_3', '4X', 'MC0260500000023', 1, 6),
    ('ResourceAlys_COUNTER_2_3', '8X', 'MC0260500000024', 1, 7),
    ('ResourceAlys_COUNTER_2_3', '16X', 'MC0260500000025', 1, 8);

-- PCF速率 (PCFSpeedHighTORTAVIA): the PCF record counter; [cityId] is replaced by the city's id
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, lc_name, is_used, is_valid) values
    ('ML0260000801032', 2, 3, 1, 'cdl_pcf_tortavia_v3_[cityId]', 'fwd_data_volume', 'PCF和BSC之间前向数据量(KB)', 1, 1);

-- Threshold modules (HighRSSI, HighTransmitPower, HighSoftHandover, HighTraffic, HighCongestion, TrafficBalance):
-- Huawei (vendor 1) v6 sector counters of perf_sector_1x_c_hw_v6_part2; table_name without the granularity suffix.
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0060400000201', 1, 6, 'perf_sector_1x_c_hw_v6_part2', '主集平均RSSI(dBm)', 'F0001', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000202', 1, 6, 'perf_sector_1x_c_hw_v6_part2', '载频的平均发射功率(dBm)', 'F0002', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000203', 1, 6, 'perf_sector_1x_c_hw_v6_part2', '软切换比例(%)', 'F0003', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060400000204', 1, 6, 'perf_sector_1x_c_hw_v6_part2', '软切换话务量(Erl)', 'F0004', 'L00604', null, 1, 1, 1, 1);

-- Their analysis configuration groups (KPIBase.GetConfigFields, every vendor): content = the name the code reads and
-- the result column, alias = counter id
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('NewCallDrop_HighRSSI', 0, 0, '主集平均RSSI', 'MC0060400000201'),
    ('NewCallDrop_HighTransmitPower', 0, 0, '载频的平均发射功率', 'MC0060400000202'),
    ('NewCallDrop_HighSoftHandover', 0, 0, '软切换比例', 'MC0060400000203'),
    ('NewCallDrop_HighSoftHandover', 0, 0, '软切换话务量', 'MC0060400000204'),
    ('NewCallDrop_HighTraffic', 0, 0, '业务信道话务量', 'MC0060400000016'),
    ('NewCallDrop_HighCongestion', 0, 0, '业务信道拥塞率(%)', 'MC0060400000109'),
    ('NewCallDrop_TrafficBalance', 0, 0, '业务信道话务量', 'MC0060400000016');

-- CDL (call-detail) records: the fields every vendor's raw table has under the same name (CdlVendorFields)
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'call_start_time'),
    ('CDLCommonFields', 0, 0, 'time_stamp'),
    ('CDLCommonFields', 0, 0, 's_hour'),
    ('CDLCommonFields', 0, 0, 's_5min'),
    ('CDLCommonFields', 0, 0, 'city_id'),
    ('CDLCommonFields', 0, 0, 'omc_oid'),
    ('CDLCommonFields', 0, 0, 'init_bsc_oid'),
    ('CDLCommonFields', 0, 0, 'init_site_oid'),
    ('CDLCommonFields', 0, 0, 'init_sector_oid'),
    ('CDLCommonFields', 0, 0, 'last_sector_oid'),
    ('CDLCommonFields', 0, 0, 'init_carr_freq'),
    ('CDLCommonFields', 0, 0, 'last_carr_freq'),
    ('CDLCommonFields', 0, 0, 'service_type'),
    ('CDLCommonFields', 0, 0, 'call_type'),
    ('CDLCommonFields', 0, 0, 'call_len'),
    ('CDLCommonFields', 0, 0, 'cfc'),
    ('CDLCommonFields', 0, 0, 'generate_type'),
    ('CDLCommonFields', 0, 0, 'cur_subscriber_number'),
    ('CDLCommonFields', 0, 0, 'calling_number'),
    ('CDLCommonFields', 0, 0, 'called_number');

-- Their definitions per vendor and version (1X, service_type 0); the raw table is named per city ([cityId])
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800001', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'call_start_time', 1, 'date', '呼叫开始时间', 1, 1, 1),
    ('ML0060000800002', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'time_stamp', 2, 'date', '话单时间', 1, 1, 1),
    ('ML0060000800003', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 's_hour', 3, 'number', '小时', 1, 1, 1),
    ('ML0060000800004', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 's_5min', 4, 'number', '5分钟段', 1, 1, 1),
    ('ML0060000800005', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'city_id', 5, 'number', '地市', 1, 1, 1),
    ('ML0060000800006', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'omc_oid', 6, 'varchar2', 'OMC', 1, 1, 1),
    ('ML0060000800007', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_bsc_oid', 7, 'varchar2', '起始BSC', 1, 1, 1),
    ('ML0060000800008', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_site_oid', 8, 'varchar2', '起始基站', 1, 1, 1),
    ('ML0060000800009', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_sector_oid', 9, 'varchar2', '起始扇区', 1, 1, 1),
    ('ML0060000800010', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_sector_oid', 10, 'varchar2', '结束扇区', 1, 1, 1),
    ('ML0060000800011', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_carr_freq', 11, 'number', '起始频点', 1, 1, 1),
    ('ML0060000800012', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_carr_freq', 12, 'number', '结束频点', 1, 1, 1),
    ('ML0060000800013', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'service_type', 13, 'number', '业务类型', 1, 1, 1),
    ('ML0060000800014', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'call_type', 14, 'number', '呼叫类型', 1, 1, 1),
    ('ML0060000800015', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'call_len', 15, 'number', '通话时长(秒)', 1, 1, 1),
    ('ML0060000800016', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'cfc', 16, 'number', 'CFC', 1, 1, 1),
    ('ML0060000800017', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'generate_type', 17, 'number', '入口类型', 1, 1, 1),
    ('ML0060000800018', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'cur_subscriber_number', 18, 'varchar2', '本端号码', 1, 1, 1),
    ('ML0060000800019', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'calling_number', 19, 'varchar2', '主叫号码', 1, 1, 1),
    ('ML0060000800020', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'called_number', 20, 'varchar2', '被叫号码', 1, 1, 1),
    ('ML4320000800001', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'call_start_time', 1, 'date', '呼叫开始时间', 1, 1, 1),
    ('ML4320000800002', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'time_stamp', 2, 'date', '话单时间', 1, 1, 1),
    ('ML4320000800003', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 's_hour', 3, 'number', '小时', 1, 1, 1),
    ('ML4320000800004', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 's_5min', 4, 'number', '5分钟段', 1, 1, 1),
    ('ML4320000800005', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'city_id', 5, 'number', '地市', 1, 1, 1),
    ('ML4320000800006', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'omc_oid', 6, 'varchar2', 'OMC', 1, 1, 1),
    ('ML4320000800007', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_bsc_oid', 7, 'varchar2', '起始BSC', 1, 1, 1),
    ('ML4320000800008', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_site_oid', 8, 'varchar2', '起始基站', 1, 1, 1),
    ('ML4320000800009', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_sector_oid', 9, 'varchar2', '起始扇区', 1, 1, 1),
    ('ML4320000800010', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_sector_oid', 10, 'varchar2', '结束扇区', 1, 1, 1),
    ('ML4320000800011', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_carr_freq', 11, 'number', '起始频点', 1, 1, 1),
    ('ML4320000800012', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_carr_freq', 12, 'number', '结束频点', 1, 1, 1),
    ('ML4320000800013', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'service_type', 13, 'number', '业务类型', 1, 1, 1),
    ('ML4320000800014', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'call_type', 14, 'number', '呼叫类型', 1, 1, 1),
    ('ML4320000800015', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'call_len', 15, 'number', '通话时长(秒)', 1, 1, 1),
    ('ML4320000800016', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'cfc', 16, 'number', 'CFC', 1, 1, 1),
    ('ML4320000800017', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'generate_type', 17, 'number', '入口类型', 1, 1, 1),
    ('ML4320000800018', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'cur_subscriber_number', 18, 'varchar2', '本端号码', 1, 1, 1),
    ('ML4320000800019', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'calling_number', 19, 'varchar2', '主叫号码', 1, 1, 1),
    ('ML4320000800020', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'called_number', 20, 'varchar2', '被叫号码', 1, 1, 1);

-- 短消息分析 (ShortMsgAlys.QueryShortMsg) also reads the carrier a record starts on: a common field of every vendor's
-- raw table (column init_carr_oid text), defined for Huawei v6 and Alcatel-Lucent v32
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'init_carr_oid');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800201', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_carr_oid', 201, 'varchar2', '起始载频', 1, 1, 1),
    ('ML4320000800201', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_carr_oid', 201, 'varchar2', '起始载频', 1, 1, 1);

-- CDL user analysis (CdlCommonAlys: 用户分析, 违规用户检查) also reads the home province and city of the calling and
-- called numbers and the handset model of each record: common fields of every vendor's raw table (columns of the
-- comment at the end of schema.sql), defined for Huawei v6 and Alcatel-Lucent v32
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'calling_number_province'),
    ('CDLCommonFields', 0, 0, 'calling_number_city'),
    ('CDLCommonFields', 0, 0, 'called_number_province'),
    ('CDLCommonFields', 0, 0, 'called_number_city'),
    ('CDLCommonFields', 0, 0, 'mobile_manufacture');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800021', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'calling_number_province', 21, 'varchar2', '主叫号码归属省', 1, 1, 1),
    ('ML0060000800022', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'calling_number_city', 22, 'varchar2', '主叫号码归属地市', 1, 1, 1),
    ('ML0060000800023', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'called_number_province', 23, 'varchar2', '被叫号码归属省', 1, 1, 1),
    ('ML0060000800024', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'called_number_city', 24, 'varchar2', '被叫号码归属地市', 1, 1, 1),
    ('ML0060000800025', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'mobile_manufacture', 25, 'varchar2', '手机型号', 1, 1, 1),
    ('ML0060000800026', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'cdl_seq', 26, 'number', '话单序号', 1, 1, 1),
    ('ML4320000800021', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'calling_number_province', 21, 'varchar2', '主叫号码归属省', 1, 1, 1),
    ('ML4320000800022', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'calling_number_city', 22, 'varchar2', '主叫号码归属地市', 1, 1, 1),
    ('ML4320000800023', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'called_number_province', 23, 'varchar2', '被叫号码归属省', 1, 1, 1),
    ('ML4320000800024', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'called_number_city', 24, 'varchar2', '被叫号码归属地市', 1, 1, 1),
    ('ML4320000800025', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'mobile_manufacture', 25, 'varchar2', '手机型号', 1, 1, 1),
    ('ML4320000800026', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'cdl_seq', 26, 'number', '话单序号', 1, 1, 1);

-- 查询用户近期话单 (RecentCdlForUser): the vendor's record sequence field(s), counter ids, comma separated; each call
-- returns the records after the greatest sequence seen so far
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('RecentCdlMonitor', 1, 6, 'ML0060000800026', 'SeqField'),
    ('RecentCdlMonitor', 4, 32, 'ML4320000800026', 'SeqField');

-- 大客户组分析 of VIP records (CdlCommonAlys.QueryCdlByClientGroups9 with isVipDate, VIPCustomerQuery): the VIP
-- records table of each service type, vendor and version (item_text <1X|DO>_<vendor_id>_<version_id>); its layout is
-- in the comment at the end of schema.sql
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('VIPUser', '1X_1_6', 'cdl_raw_1x_vip_hwv6', 1, 1),
    ('VIPUser', '1X_4_32', 'cdl_raw_1x_vip_atl32', 1, 2);

-- Coverage analyses. 弱覆盖分析 (WeakOverAnalysis, module WeakCoverage) reads, per vendor of the city, the CDL fields of
-- cdl_cfg_alysdata 'weakoveranlysis' (content = the name the vendor rule reads, alias = counter id): Huawei v6, TORTAVIA v6
-- (raw table cdl_raw_1x_[cityId]_tortaviav6, plat_vendor_table below) and Alcatel-Lucent v32
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800301', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_conn1_str', 301, 'number', '最后射频连接1导频强度', 1, 1, 1),
    ('ML0060000800302', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_conn2_str', 302, 'number', '最后射频连接2导频强度', 1, 1, 1),
    ('ML0060000800303', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_conn3_str', 303, 'number', '最后射频连接3导频强度', 1, 1, 1),
    ('ML0060000800304', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer0', 304, 'number', '前向FER0', 1, 1, 1),
    ('ML0060000800305', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer1', 305, 'number', '前向FER1', 1, 1, 1),
    ('ML0060000800306', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer2', 306, 'number', '前向FER2', 1, 1, 1),
    ('ML0060000800307', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer3', 307, 'number', '前向FER3', 1, 1, 1),
    ('ML0060000800308', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer4', 308, 'number', '前向FER4', 1, 1, 1),
    ('ML0060000800309', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer5', 309, 'number', '前向FER5', 1, 1, 1),
    ('ML0060000800310', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer6', 310, 'number', '前向FER6', 1, 1, 1),
    ('ML0060000800311', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer7', 311, 'number', '前向FER7', 1, 1, 1),
    ('ML0060000800312', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer8', 312, 'number', '前向FER8', 1, 1, 1),
    ('ML0060000800313', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'fwd_fer9', 313, 'number', '前向FER9', 1, 1, 1),
    ('ML0060000800314', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_higa1_count', 314, 'number', '最后射频HIGA1次数', 1, 1, 1),
    ('ML0060000800315', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_higa2_count', 315, 'number', '最后射频HIGA2次数', 1, 1, 1),
    ('ML0060000800316', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_rf_higa3_count', 316, 'number', '最后射频HIGA3次数', 1, 1, 1),
    ('ML0060000800317', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'rev_errframe', 317, 'number', '反向误帧数', 1, 1, 1),
    ('ML0060000800318', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'rev_totframe', 318, 'number', '反向总帧数', 1, 1, 1),
    ('ML4320000800301', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_pilot_strength', 301, 'number', '最后射频导频强度', 1, 1, 1),
    ('ML0260000800009', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_sector_oid', 9, 'varchar2', '起始扇区', 1, 1, 1),
    ('ML0260000800301', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'increase_fpc_cnt', 301, 'number', '非导频源增加导频次数', 1, 1, 1),
    ('ML0260000800302', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ftch_average_power', 302, 'number', '前向业务信道平均功率', 1, 1, 1),
    ('ML0260000800303', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ftch_max_power', 303, 'number', '前向业务信道最大功率', 1, 1, 1),
    ('ML0260000800304', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_fch_errors_detected', 304, 'number', '前向FCH误帧数', 1, 1, 1),
    ('ML0260000800305', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_fch_pwr_meas_frames', 305, 'number', '前向FCH测量帧数', 1, 1, 1),
    ('ML0260000800306', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str0', 306, 'number', '最后一次激活集导频0强度', 1, 1, 1),
    ('ML0260000800307', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str1', 307, 'number', '最后一次激活集导频1强度', 1, 1, 1),
    ('ML0260000800308', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str2', 308, 'number', '最后一次激活集导频2强度', 1, 1, 1),
    ('ML0260000800309', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str3', 309, 'number', '最后一次激活集导频3强度', 1, 1, 1),
    ('ML0260000800310', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str4', 310, 'number', '最后一次激活集导频4强度', 1, 1, 1),
    ('ML0260000800311', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_act_str5', 311, 'number', '最后一次激活集导频5强度', 1, 1, 1),
    ('ML0260000800312', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str0', 312, 'number', '第一次激活集导频0强度', 1, 1, 1),
    ('ML0260000800313', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str1', 313, 'number', '第一次激活集导频1强度', 1, 1, 1),
    ('ML0260000800314', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str2', 314, 'number', '第一次激活集导频2强度', 1, 1, 1),
    ('ML0260000800315', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str3', 315, 'number', '第一次激活集导频3强度', 1, 1, 1),
    ('ML0260000800316', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str4', 316, 'number', '第一次激活集导频4强度', 1, 1, 1),
    ('ML0260000800317', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'first_act_str5', 317, 'number', '第一次激活集导频5强度', 1, 1, 1);
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('weakoveranlysis', 1, 6, 'LAST_RF_CONN1_STR', 'ML0060000800301'),
    ('weakoveranlysis', 1, 6, 'LAST_RF_CONN2_STR', 'ML0060000800302'),
    ('weakoveranlysis', 1, 6, 'LAST_RF_CONN3_STR', 'ML0060000800303'),
    ('weakoveranlysis', 1, 6, 'FWD_FER0', 'ML0060000800304'),
    ('weakoveranlysis', 1, 6, 'FWD_FER1', 'ML0060000800305'),
    ('weakoveranlysis', 1, 6, 'FWD_FER2', 'ML0060000800306'),
    ('weakoveranlysis', 1, 6, 'FWD_FER3', 'ML0060000800307'),
    ('weakoveranlysis', 1, 6, 'FWD_FER4', 'ML0060000800308'),
    ('weakoveranlysis', 1, 6, 'FWD_FER5', 'ML0060000800309'),
    ('weakoveranlysis', 1, 6, 'FWD_FER6', 'ML0060000800310'),
    ('weakoveranlysis', 1, 6, 'FWD_FER7', 'ML0060000800311'),
    ('weakoveranlysis', 1, 6, 'FWD_FER8', 'ML0060000800312'),
    ('weakoveranlysis', 1, 6, 'FWD_FER9', 'ML0060000800313'),
    ('weakoveranlysis', 1, 6, 'LAST_RF_HIGA1_COUNT', 'ML0060000800314'),
    ('weakoveranlysis', 1, 6, 'LAST_RF_HIGA2_COUNT', 'ML0060000800315'),
    ('weakoveranlysis', 1, 6, 'LAST_RF_HIGA3_COUNT', 'ML0060000800316'),
    ('weakoveranlysis', 1, 6, 'REV_ERRFRAME', 'ML0060000800317'),
    ('weakoveranlysis', 1, 6, 'REV_TOTFRAME', 'ML0060000800318'),
    ('weakoveranlysis', 4, 32, 'last_rf_pilot_strength', 'ML4320000800301'),
    ('weakoveranlysis', 2, 6, 'DSPM.atCECReportData.dwIncreaseFPCCnt', 'ML0260000800301'),
    ('weakoveranlysis', 2, 6, 'DSPM.atCECReportData.ucFTCHAveragePower', 'ML0260000800302'),
    ('weakoveranlysis', 2, 6, 'DSPM.atCECReportData.ucFTCHMaxPower', 'ML0260000800303'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PMRMRec.ucFCH_Errors_Detected', 'ML0260000800304'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames', 'ML0260000800305'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str0', 'ML0260000800306'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str1', 'ML0260000800307'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str2', 'ML0260000800308'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str3', 'ML0260000800309'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str4', 'ML0260000800310'),
    ('weakoveranlysis', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str5', 'ML0260000800311'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str0', 'ML0260000800312'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str1', 'ML0260000800313'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str2', 'ML0260000800314'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str3', 'ML0260000800315'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str4', 'ML0260000800316'),
    ('weakoveranlysis', 2, 6, 'DSPM.tFirst_PSMMRec.aucAct_Str.aucAct_Str5', 'ML0260000800317');

-- 全网覆盖分析 (AlysSpecialCell; modules WeakCoverAlys, OverCoverAlys): the CDL fields of each vendor in mod_common_cfgdata
-- 'AlysSpecialCell_CDL_COUNTER_<vendor_id>_<version_id>' (item_text = field, item_value = counter id); the sample's position,
-- Ec/Io, cell name and one-way pilot delay are common fields of the raw tables
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'init_sector_lcname'),
    ('CDLCommonFields', 0, 0, 'init_lon'),
    ('CDLCommonFields', 0, 0, 'init_lat'),
    ('CDLCommonFields', 0, 0, 'init_ecio'),
    ('CDLCommonFields', 0, 0, 'init_pilot_oneway_delay');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800401', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_sector_lcname', 401, 'varchar2', '起始扇区名称', 1, 1, 1),
    ('ML0060000800402', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_lon', 402, 'number', '起始经度', 1, 1, 1),
    ('ML0060000800403', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_lat', 403, 'number', '起始纬度', 1, 1, 1),
    ('ML0060000800404', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_ecio', 404, 'number', '起始Ec/Io', 1, 1, 1),
    ('ML0060000800405', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_pilot_oneway_delay', 405, 'number', '起始导频单向时延', 1, 1, 1),
    ('ML4320000800401', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_sector_lcname', 401, 'varchar2', '起始扇区名称', 1, 1, 1),
    ('ML4320000800402', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_lon', 402, 'number', '起始经度', 1, 1, 1),
    ('ML4320000800403', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_lat', 403, 'number', '起始纬度', 1, 1, 1),
    ('ML4320000800404', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_ecio', 404, 'number', '起始Ec/Io', 1, 1, 1),
    ('ML4320000800405', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_pilot_oneway_delay', 405, 'number', '起始导频单向时延', 1, 1, 1);
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'call_start_time', 'ML0060000800001', 1, 1),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_sector_oid', 'ML0060000800009', 1, 2),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_site_oid', 'ML0060000800008', 1, 3),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_carr_freq', 'ML0060000800011', 1, 4),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_sector_lcname', 'ML0060000800401', 1, 5),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_lon', 'ML0060000800402', 1, 6),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_lat', 'ML0060000800403', 1, 7),
    ('AlysSpecialCell_CDL_COUNTER_1_6', 'init_ecio', 'ML0060000800404', 1, 8),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'call_start_time', 'ML4320000800001', 1, 1),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_sector_oid', 'ML4320000800009', 1, 2),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_site_oid', 'ML4320000800008', 1, 3),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_carr_freq', 'ML4320000800011', 1, 4),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_sector_lcname', 'ML4320000800401', 1, 5),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_lon', 'ML4320000800402', 1, 6),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_lat', 'ML4320000800403', 1, 7),
    ('AlysSpecialCell_CDL_COUNTER_4_32', 'init_ecio', 'ML4320000800404', 1, 8);

-- Parameter checks: parameter definitions (plat_para_attrdef) and each vendor's parameter tables (plat_vendor_table):
-- Huawei (1) v6, TORTAVIA (2) v6, Alcatel-Lucent (4) v32
update plat_vendor_table set para_table = 'para_sector_1x_c_hw_v6' where vendor_id = 1 and version_id = 6 and level_id = 'L00604';
update plat_vendor_table set para_table = 'para_carr_1x_c_hw_v6' where vendor_id = 1 and version_id = 6 and level_id = 'L00605';
update plat_vendor_table set para_table = 'para_sector_1x_c_atl_v32' where vendor_id = 4 and version_id = 32 and level_id = 'L00604';
insert into plat_vendor_table (vendor_id, version_id, level_id, para_table, cdl_table, service_type) values
    (2, 6, 'L00604', 'para_sector_1x_c_tortavia_v6', 'cdl_raw_1x_[cityId]_tortaviav6', 0),
    (2, 6, 'L00605', 'para_carr_1x_c_tortavia_v6', null, 0);
insert into plat_para_attrdef (para_id, vendor_id, version_id, table_name, field_name, lc_name, level_id, service_type, is_used, is_valid) values
    ('MP0160400000001', 1, 6, 'para_sector_1x_c_hw_v6', 't_add', 'T_ADD', 'L00604', 0, 1, 1),
    ('MP0160400000002', 1, 6, 'para_sector_1x_c_hw_v6', 'handoffmode', '切换模式', 'L00604', 0, 1, 1),
    ('MP0160500000001', 1, 6, 'para_carr_1x_c_hw_v6', 'srch_win_a', '激活集和候选集搜索窗', 'L00605', 0, 1, 1),
    ('MP0160500000002', 1, 6, 'para_carr_1x_c_hw_v6', 'srch_win_n', '邻集搜索窗', 'L00605', 0, 1, 1),
    ('MP0160500000003', 1, 6, 'para_carr_1x_c_hw_v6', 'hhobplt_sw', '伪导频硬切换开关', 'L00605', 0, 1, 1),
    ('MP0160500000004', 1, 6, 'para_carr_1x_c_hw_v6', 'taddhhobplt', '伪导频硬切换服务载频门限(dB)', 'L00605', 0, 1, 1),
    ('MP0160500000005', 1, 6, 'para_carr_1x_c_hw_v6', 'thhobpltabsthrs', '伪导频硬切换绝对门限(dB)', 'L00605', 0, 1, 1),
    ('MP0160500000006', 1, 6, 'para_carr_1x_c_hw_v6', 'thhobpltrelthrs', '伪导频硬切换相对门限(dB)', 'L00605', 0, 1, 1),
    ('MP0160500000007', 1, 6, 'para_carr_1x_c_hw_v6', 'first_list', '第一邻区列表', 'L00605', 0, 1, 1),
    ('MP0160500000008', 1, 6, 'para_carr_1x_c_hw_v6', 'incriticalcell', '边界小区', 'L00605', 0, 1, 1),
    ('MP0260400000001', 2, 6, 'para_sector_1x_c_tortavia_v6', 't_add', 'T_ADD', 'L00604', 0, 1, 1),
    ('MP0260400000003', 2, 6, 'para_sector_1x_c_tortavia_v6', 'pn', 'PN', 'L00604', 0, 1, 1),
    ('MP0260400000004', 2, 6, 'para_sector_1x_c_tortavia_v6', 'pn_inc', 'PN增量', 'L00604', 0, 1, 1),
    ('MP0260400000005', 2, 6, 'para_sector_1x_c_tortavia_v6', 'srch_win_a', '激活集和候选集搜索窗', 'L00604', 0, 1, 1),
    ('MP0260400000006', 2, 6, 'para_sector_1x_c_tortavia_v6', 'srch_win_n', '邻集搜索窗', 'L00604', 0, 1, 1),
    ('MP0260400000007', 2, 6, 'para_sector_1x_c_tortavia_v6', 't_comp_hard_voice', '语音硬切换T_COMP', 'L00604', 0, 1, 1),
    ('MP0260400000008', 2, 6, 'para_sector_1x_c_tortavia_v6', 't_comp_hard_data', '数据硬切换T_COMP', 'L00604', 0, 1, 1),
    ('MP0260500000001', 2, 6, 'para_carr_1x_c_tortavia_v6', 'isbeacon', '伪导频', 'L00605', 0, 1, 1),
    ('MP0260500000002', 2, 6, 'para_carr_1x_c_tortavia_v6', 'incriticalcell', '边界小区', 'L00605', 0, 1, 1),
    ('MP0260500000004', 2, 6, 'para_carr_1x_c_tortavia_v6', 'cell_pwr', '载频输出功率', 'L00605', 0, 1, 1),
    ('MP0260700000001', 2, 6, 'para_adjcarr_1x_c_tortavia_v3', 'nghbr_config', '邻区配置', 'L00607', 0, 1, 1),
    ('MP4320400000001', 4, 32, 'para_sector_1x_c_atl_v32', 'pn', 'PN', 'L00604', 0, 1, 1),
    ('MP4320400000002', 4, 32, 'para_sector_1x_c_atl_v32', 'srch_win_a', '激活集和候选集搜索窗', 'L00604', 0, 1, 1),
    ('MP4320400000003', 4, 32, 'para_sector_1x_c_atl_v32', 'srch_win_n', '邻集搜索窗', 'L00604', 0, 1, 1);

-- T_ADD设置检查 (TAddCheckModule): the T_ADD parameter of each vendor's sector table
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('TAddCheck', 'T_ADD', 'MP0160400000001', 1, 1),
    ('TAddCheck', 'T_ADD', 'MP0260400000001', 1, 2);

-- 搜索窗口分析 (SWAnalysisBase): SWAnalysis maps a delay in chips (item_value, the largest delay of the window) to
-- the search-window code (item_text); SWPara_<vendor_id> names the search-window parameters (item_text = the name the
-- code reads, item_value = para_id); SW_CDL_COUNTER the call-record fields (content = the name the code reads,
-- alias = cdl_id)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('SWAnalysis', '0', '4', 1, 1),
    ('SWAnalysis', '1', '6', 1, 2),
    ('SWAnalysis', '2', '8', 1, 3),
    ('SWAnalysis', '3', '10', 1, 4),
    ('SWAnalysis', '4', '14', 1, 5),
    ('SWAnalysis', '5', '20', 1, 6),
    ('SWAnalysis', '6', '28', 1, 7),
    ('SWAnalysis', '7', '40', 1, 8),
    ('SWAnalysis', '8', '60', 1, 9),
    ('SWAnalysis', '9', '80', 1, 10),
    ('SWAnalysis', '10', '100', 1, 11),
    ('SWAnalysis', '11', '130', 1, 12),
    ('SWAnalysis', '12', '160', 1, 13),
    ('SWAnalysis', '13', '226', 1, 14),
    ('SWAnalysis', '14', '320', 1, 15),
    ('SWAnalysis', '15', '452', 1, 16),
    ('SWPara_1', 'srch_win_a', 'MP0160500000001', 1, 1),
    ('SWPara_1', 'srch_win_n', 'MP0160500000002', 1, 2),
    ('SWPara_2', 'pn', 'MP0260400000003', 1, 3),
    ('SWPara_2', 'pn_inc', 'MP0260400000004', 1, 4),
    ('SWPara_2', 'srch_win_a', 'MP0260400000005', 1, 5),
    ('SWPara_2', 'srch_win_n', 'MP0260400000006', 1, 6),
    ('SWPara_4', 'pn', 'MP4320400000001', 1, 7),
    ('SWPara_4', 'srch_win_a', 'MP4320400000002', 1, 8),
    ('SWPara_4', 'srch_win_n', 'MP4320400000003', 1, 9);

-- Their call-record fields: extra columns of the Huawei v6 and Alcatel-Lucent v32 raw tables; TORTAVIA v6
-- records are in cdl_raw_1x_[cityId]_tortaviav6 with the common fields call_start_time, s_hour, last_sector_oid,
-- last_carr_freq (and init_sector_oid, read by name) and the fields of the search window and of ForwardInterfereCheck
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800101', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay0', 101, 'number', 'first_psmm_pn_onewaydelay0', 1, 1, 1),
    ('ML0060000800102', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay1', 102, 'number', 'first_psmm_pn_onewaydelay1', 1, 1, 1),
    ('ML0060000800103', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay2', 103, 'number', 'first_psmm_pn_onewaydelay2', 1, 1, 1),
    ('ML0060000800104', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay3', 104, 'number', 'first_psmm_pn_onewaydelay3', 1, 1, 1),
    ('ML0060000800105', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay4', 105, 'number', 'first_psmm_pn_onewaydelay4', 1, 1, 1),
    ('ML0060000800106', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_onewaydelay5', 106, 'number', 'first_psmm_pn_onewaydelay5', 1, 1, 1),
    ('ML0060000800107', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_pilotset1', 107, 'number', 'first_psmm_pn_pilotset1', 1, 1, 1),
    ('ML0060000800108', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_pilotset2', 108, 'number', 'first_psmm_pn_pilotset2', 1, 1, 1),
    ('ML0060000800109', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_pilotset3', 109, 'number', 'first_psmm_pn_pilotset3', 1, 1, 1),
    ('ML0060000800110', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_pilotset4', 110, 'number', 'first_psmm_pn_pilotset4', 1, 1, 1),
    ('ML0060000800111', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'first_psmm_pn_pilotset5', 111, 'number', 'first_psmm_pn_pilotset5', 1, 1, 1),
    ('ML0060000800112', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay0', 112, 'number', 'last_psmm_pn_onewaydelay0', 1, 1, 1),
    ('ML0060000800113', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay1', 113, 'number', 'last_psmm_pn_onewaydelay1', 1, 1, 1),
    ('ML0060000800114', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay2', 114, 'number', 'last_psmm_pn_onewaydelay2', 1, 1, 1),
    ('ML0060000800115', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay3', 115, 'number', 'last_psmm_pn_onewaydelay3', 1, 1, 1),
    ('ML0060000800116', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay4', 116, 'number', 'last_psmm_pn_onewaydelay4', 1, 1, 1),
    ('ML0060000800117', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_onewaydelay5', 117, 'number', 'last_psmm_pn_onewaydelay5', 1, 1, 1),
    ('ML0060000800118', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_pilotset1', 118, 'number', 'last_psmm_pn_pilotset1', 1, 1, 1),
    ('ML0060000800119', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_pilotset2', 119, 'number', 'last_psmm_pn_pilotset2', 1, 1, 1),
    ('ML0060000800120', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_pilotset3', 120, 'number', 'last_psmm_pn_pilotset3', 1, 1, 1),
    ('ML0060000800121', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_pilotset4', 121, 'number', 'last_psmm_pn_pilotset4', 1, 1, 1),
    ('ML0060000800122', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_psmm_pn_pilotset5', 122, 'number', 'last_psmm_pn_pilotset5', 1, 1, 1),
    ('ML4320000800101', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips0', 101, 'number', 'access_rf_chips0', 1, 1, 1),
    ('ML4320000800102', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips1', 102, 'number', 'access_rf_chips1', 1, 1, 1),
    ('ML4320000800103', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips2', 103, 'number', 'access_rf_chips2', 1, 1, 1),
    ('ML4320000800104', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips3', 104, 'number', 'access_rf_chips3', 1, 1, 1),
    ('ML4320000800105', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips4', 105, 'number', 'access_rf_chips4', 1, 1, 1),
    ('ML4320000800106', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_chips5', 106, 'number', 'access_rf_chips5', 1, 1, 1),
    ('ML4320000800107', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_ho1', 107, 'number', 'access_rf_ho1', 1, 1, 1),
    ('ML4320000800108', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_ho2', 108, 'number', 'access_rf_ho2', 1, 1, 1),
    ('ML4320000800109', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_ho3', 109, 'number', 'access_rf_ho3', 1, 1, 1),
    ('ML4320000800110', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_ho4', 110, 'number', 'access_rf_ho4', 1, 1, 1),
    ('ML4320000800111', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'access_rf_ho5', 111, 'number', 'access_rf_ho5', 1, 1, 1),
    ('ML4320000800112', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips0', 112, 'number', 'last_rf_chips0', 1, 1, 1),
    ('ML4320000800113', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips1', 113, 'number', 'last_rf_chips1', 1, 1, 1),
    ('ML4320000800114', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips2', 114, 'number', 'last_rf_chips2', 1, 1, 1),
    ('ML4320000800115', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips3', 115, 'number', 'last_rf_chips3', 1, 1, 1),
    ('ML4320000800116', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips4', 116, 'number', 'last_rf_chips4', 1, 1, 1),
    ('ML4320000800117', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_chips5', 117, 'number', 'last_rf_chips5', 1, 1, 1),
    ('ML4320000800118', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_ho1', 118, 'number', 'last_rf_ho1', 1, 1, 1),
    ('ML4320000800119', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_ho2', 119, 'number', 'last_rf_ho2', 1, 1, 1),
    ('ML4320000800120', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_ho3', 120, 'number', 'last_rf_ho3', 1, 1, 1),
    ('ML4320000800121', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_ho4', 121, 'number', 'last_rf_ho4', 1, 1, 1),
    ('ML4320000800122', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'last_rf_ho5', 122, 'number', 'last_rf_ho5', 1, 1, 1),
    ('ML0260000800001', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'call_start_time', 1, 'date', '呼叫开始时间', 1, 1, 1),
    ('ML0260000800002', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 's_hour', 2, 'number', '小时', 1, 1, 1),
    ('ML0260000800003', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_sector_oid', 3, 'varchar2', '结束扇区', 1, 1, 1),
    ('ML0260000800004', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'last_carr_freq', 4, 'number', '结束频点', 1, 1, 1),
    ('ML0260000800101', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_wrefonewaydelay', 101, 'number', 'tFirst_PSMMRec_wRefOneWayDelay', 1, 1, 1),
    ('ML0260000800102', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase0', 102, 'number', 'tFirst_PSMMRec_awAct_Phase0', 1, 1, 1),
    ('ML0260000800103', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase1', 103, 'number', 'tFirst_PSMMRec_awAct_Phase1', 1, 1, 1),
    ('ML0260000800104', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase2', 104, 'number', 'tFirst_PSMMRec_awAct_Phase2', 1, 1, 1),
    ('ML0260000800105', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase3', 105, 'number', 'tFirst_PSMMRec_awAct_Phase3', 1, 1, 1),
    ('ML0260000800106', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase4', 106, 'number', 'tFirst_PSMMRec_awAct_Phase4', 1, 1, 1),
    ('ML0260000800107', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tfirst_psmmrec_awact_phase5', 107, 'number', 'tFirst_PSMMRec_awAct_Phase5', 1, 1, 1),
    ('ML0260000800108', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_wrefonewaydelay', 108, 'number', 'tLast_PSMMRec_wRefOneWayDelay', 1, 1, 1),
    ('ML0260000800109', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase0', 109, 'number', 'tLast_PSMMRec_awAct_Phase0', 1, 1, 1),
    ('ML0260000800110', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase1', 110, 'number', 'tLast_PSMMRec_awAct_Phase1', 1, 1, 1),
    ('ML0260000800111', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase2', 111, 'number', 'tLast_PSMMRec_awAct_Phase2', 1, 1, 1),
    ('ML0260000800112', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase3', 112, 'number', 'tLast_PSMMRec_awAct_Phase3', 1, 1, 1),
    ('ML0260000800113', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase4', 113, 'number', 'tLast_PSMMRec_awAct_Phase4', 1, 1, 1),
    ('ML0260000800114', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'tlast_psmmrec_awact_phase5', 114, 'number', 'tLast_PSMMRec_awAct_Phase5', 1, 1, 1),
    ('ML0260000800201', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'dwcaus', 201, 'number', '释放原因', 1, 1, 1),
    ('ML0260000800202', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'dwincreasefpccnt', 202, 'number', '覆盖干扰触发上报次数', 1, 1, 1),
    ('ML0260000800203', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ucftchaveragepower', 203, 'number', 'FCH前向平均功率', 1, 1, 1),
    ('ML0260000800204', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ucftchmaxpower', 204, 'number', 'FCH前向最大功率', 1, 1, 1),
    ('ML0260000800205', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ucftchminpower', 205, 'number', 'FCH前向最小功率', 1, 1, 1),
    ('ML0260000800206', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'ucfch_errors_detected', 206, 'number', 'FCH误帧数', 1, 1, 1),
    ('ML0260000800207', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'wfch_pwr_meas_frames', 207, 'number', 'FCH测量帧数', 1, 1, 1),
    ('ML0260000800208', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str0', 208, 'number', '激活集导频强度0', 1, 1, 1),
    ('ML0260000800209', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str1', 209, 'number', '激活集导频强度1', 1, 1, 1),
    ('ML0260000800210', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str2', 210, 'number', '激活集导频强度2', 1, 1, 1),
    ('ML0260000800211', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str3', 211, 'number', '激活集导频强度3', 1, 1, 1),
    ('ML0260000800212', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str4', 212, 'number', '激活集导频强度4', 1, 1, 1),
    ('ML0260000800213', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'aucact_str5', 213, 'number', '激活集导频强度5', 1, 1, 1);
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay0', 'ML0060000800101'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay1', 'ML0060000800102'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay2', 'ML0060000800103'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay3', 'ML0060000800104'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay4', 'ML0060000800105'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_onewaydelay5', 'ML0060000800106'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_pilotset1', 'ML0060000800107'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_pilotset2', 'ML0060000800108'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_pilotset3', 'ML0060000800109'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_pilotset4', 'ML0060000800110'),
    ('SW_CDL_COUNTER', 1, 6, 'first_psmm_pn_pilotset5', 'ML0060000800111'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay0', 'ML0060000800112'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay1', 'ML0060000800113'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay2', 'ML0060000800114'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay3', 'ML0060000800115'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay4', 'ML0060000800116'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_onewaydelay5', 'ML0060000800117'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_pilotset1', 'ML0060000800118'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_pilotset2', 'ML0060000800119'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_pilotset3', 'ML0060000800120'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_pilotset4', 'ML0060000800121'),
    ('SW_CDL_COUNTER', 1, 6, 'last_psmm_pn_pilotset5', 'ML0060000800122'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips0', 'ML4320000800101'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips1', 'ML4320000800102'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips2', 'ML4320000800103'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips3', 'ML4320000800104'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips4', 'ML4320000800105'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_chips5', 'ML4320000800106'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_ho1', 'ML4320000800107'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_ho2', 'ML4320000800108'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_ho3', 'ML4320000800109'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_ho4', 'ML4320000800110'),
    ('SW_CDL_COUNTER', 4, 32, 'access_rf_ho5', 'ML4320000800111'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips0', 'ML4320000800112'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips1', 'ML4320000800113'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips2', 'ML4320000800114'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips3', 'ML4320000800115'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips4', 'ML4320000800116'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_chips5', 'ML4320000800117'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_ho1', 'ML4320000800118'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_ho2', 'ML4320000800119'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_ho3', 'ML4320000800120'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_ho4', 'ML4320000800121'),
    ('SW_CDL_COUNTER', 4, 32, 'last_rf_ho5', 'ML4320000800122'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_wRefOneWayDelay', 'ML0260000800101'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase0', 'ML0260000800102'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase1', 'ML0260000800103'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase2', 'ML0260000800104'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase3', 'ML0260000800105'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase4', 'ML0260000800106'),
    ('SW_CDL_COUNTER', 2, 6, 'tFirst_PSMMRec_awAct_Phase5', 'ML0260000800107'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_wRefOneWayDelay', 'ML0260000800108'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase0', 'ML0260000800109'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase1', 'ML0260000800110'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase2', 'ML0260000800111'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase3', 'ML0260000800112'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase4', 'ML0260000800113'),
    ('SW_CDL_COUNTER', 2, 6, 'tLast_PSMMRec_awAct_Phase5', 'ML0260000800114'),
    ('ForwardInterfereCheck', 2, 6, 'BSSAP.tCommonData.dwCaus', 'ML0260000800201'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.atCECReportData.dwIncreaseFPCCnt', 'ML0260000800202'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.atCECReportData.ucFTCHAveragePower', 'ML0260000800203'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.atCECReportData.ucFTCHMaxPower', 'ML0260000800204'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.atCECReportData.ucFTCHMinPower', 'ML0260000800205'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tCommCallInfo.ucFCH_Errors_Detected', 'ML0260000800206'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PMRMRec.wFCH_Pwr_Meas_Frames', 'ML0260000800207'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str0', 'ML0260000800208'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str1', 'ML0260000800209'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str2', 'ML0260000800210'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str3', 'ML0260000800211'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str4', 'ML0260000800212'),
    ('ForwardInterfereCheck', 2, 6, 'DSPM.tLast_PSMMRec.aucAct_Str.aucAct_Str5', 'ML0260000800213');

-- 硬切换参数检查 (HardParaCheckModule): DogusPilotCheckPara names each vendor's pseudo-pilot parameters (content = the
-- name the code reads, alias = para_id), DogusPilotBorder the switch marking a pseudo-pilot carrier (Huawei 'ON',
-- TORTAVIA 1), CityBorderParaCheck the three hard-handover parameters of CheckDBPara (Huawei)
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('DogusPilotCheckPara', 1, 6, 'CDMA1XCH_HHOBPLT_TADDHHOBPLT', 'MP0160500000004'),
    ('DogusPilotCheckPara', 1, 6, 'CDMA1XCH_HHOBPLT_THHOBPLTABSTHRS', 'MP0160500000005'),
    ('DogusPilotCheckPara', 1, 6, 'CDMA1XCH_HHOBPLT_THHOBPLTRELTHRS', 'MP0160500000006'),
    ('DogusPilotBorder', 1, 6, 'hhobplt_sw', 'MP0160500000003'),
    ('DogusPilotCheckPara', 2, 6, 'isbeacon', 'MP0260500000001'),
    ('DogusPilotCheckPara', 2, 6, 'incriticalcell', 'MP0260500000002'),
    ('DogusPilotCheckPara', 2, 6, 'cell_pwr', 'MP0260500000004'),
    ('DogusPilotCheckPara', 2, 6, 't_comp_hard_voice', 'MP0260400000007'),
    ('DogusPilotCheckPara', 2, 6, 't_comp_hard_data', 'MP0260400000008'),
    ('DogusPilotCheckPara', 2, 6, 'nghbr_config', 'MP0260700000001'),
    ('DogusPilotBorder', 2, 6, 'isbeacon', 'MP0260500000001'),
    ('CityBorderParaCheck', 1, 6, 'first_list', 'MP0160500000007'),
    ('CityBorderParaCheck', 1, 6, 'incriticalcell', 'MP0160500000008'),
    ('CityBorderParaCheck', 1, 6, 'handoffmode', 'MP0160400000002');

-- CFC analyses (SectorCFCQueryResult, CfcQry of Alcatel-Lucent): the CFC qualifiers of a record, a common field of
-- every vendor's raw table (cfc_1_qualifier) and Alcatel-Lucent's second qualifier (cfc_2_qualifier)
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'cfc_1_qualifier');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800027', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'cfc_1_qualifier', 27, 'number', 'CFC限定值1', 1, 1, 1),
    ('ML4320000800027', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'cfc_1_qualifier', 27, 'number', 'CFC限定值1', 1, 1, 1),
    ('ML4320000800028', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'cfc_2_qualifier', 28, 'number', 'CFC限定值2', 1, 1, 1);

-- The same for EV-DO records (service_type 1; SectorCFCQuery9, Query8, CfcQry with isNetOneX false): Huawei v6's DO
-- raw table per city, cdl_raw_do_[cityId]_hwv6, with these columns
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0061000800001', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'call_start_time', 1, 'date', '呼叫开始时间', 1, 1, 1),
    ('ML0061000800002', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'time_stamp', 2, 'date', '话单时间', 1, 1, 1),
    ('ML0061000800003', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 's_hour', 3, 'number', '小时', 1, 1, 1),
    ('ML0061000800004', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 's_5min', 4, 'number', '5分钟段', 1, 1, 1),
    ('ML0061000800005', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'omc_oid', 5, 'varchar2', 'OMC', 1, 1, 1),
    ('ML0061000800006', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'init_bsc_oid', 6, 'varchar2', '起始BSC', 1, 1, 1),
    ('ML0061000800007', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'init_site_oid', 7, 'varchar2', '起始基站', 1, 1, 1),
    ('ML0061000800008', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'init_sector_oid', 8, 'varchar2', '起始扇区', 1, 1, 1),
    ('ML0061000800009', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_sector_oid', 9, 'varchar2', '结束扇区', 1, 1, 1),
    ('ML0061000800010', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'init_carr_freq', 10, 'number', '起始频点', 1, 1, 1),
    ('ML0061000800011', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_carr_freq', 11, 'number', '结束频点', 1, 1, 1),
    ('ML0061000800012', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'call_len', 12, 'number', '通话时长(秒)', 1, 1, 1),
    ('ML0061000800013', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'cfc', 13, 'number', 'CFC', 1, 1, 1),
    ('ML0061000800014', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'cfc_1_qualifier', 14, 'number', 'CFC限定值1', 1, 1, 1),
    ('ML0061000800015', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'generate_type', 15, 'number', '入口类型', 1, 1, 1);

-- Neighbour checks (NeiCellOptim): adjacency parameter tables (L00607 carrier neighbours, Huawei "same frequency,
-- different frequency"; L00611 sector neighbours) and the switch-count perf table of each vendor; the switch-count
-- fields (field|alias|caption, item_text = vendor id) and the Alcatel-Lucent neighbour priority column
insert into plat_vendor_table (vendor_id, version_id, level_id, para_table, perf_table, service_type) values
    (1, 6, 'L00607', 'para_adjcarrsf_1x_c_hw_v6,para_adjcarrdf_1x_c_hw_v6', 'perf_adjcarr_1x_c_hw_v6_3', 0),
    (2, 3, 'L00607', 'para_adjcarr_1x_c_tortavia_v3', 'perf_adjcarr_1x_c_tortavia_v3_3', 0),
    (2, 3, 'L00611', 'para_adjsector_1x_c_tortavia_v3', null, 0),
    (4, 32, 'L00607', 'para_adjcarr_1x_c_atl_v32', null, 0),
    (4, 32, 'L00611', 'para_adjsector_1x_c_atl_v32', 'perf_adjsector_1x_c_atl_v32_3', 0);
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('SwitchTimes_1X', '1', 'F0001|switch_times|切换请求次数', 1, 1),
    ('SwitchTimes_1X', '2', 'F0001|soft_switch_times|软切换请求次数,F0002|hard_switch_times|硬切换请求次数', 1, 2),
    ('SwitchTimes_1X', '4', 'F0001|switch_times|切换请求次数', 1, 3),
    ('ATLAdjCellPriorField', 'adj_prior', 'adj_prior', 1, 1);

-- Parameter query and checks (ParaQuery, ParaCheck): object levels, Huawei (vendor 1) v6 parameter tables, their
-- parameter groups and definitions (field_ind N is column FNNNN of the table), and the columns ParaQuery shows before
-- the parameters of each level (mod_name ParaQuery, item_text = level)
insert into plat_obj_level (level_id, level_name) values
    ('L00601', 'MSC'), ('L00602', 'BSC'), ('L00603', '基站'), ('L00604', '扇区'), ('L00605', '载频'),
    ('L00607', '载频邻区'), ('L00608', '外部载频'), ('L00611', '扇区邻区');
insert into plat_vendor_table (vendor_id, version_id, level_id, para_table, service_type) values
    (1, 6, 'L00602', 'para_bsc_1x_c_hw_v6', 0);
insert into plat_para_vgroup (vgroup_id, vgroup_name, parent_id, vendor_id, version_id, order_id) values
    (1, 'BSC参数', 0, 1, 6, 1),
    (2, '扇区参数', 0, 1, 6, 2),
    (3, '载频参数', 0, 1, 6, 3);
insert into plat_para_attrdef (para_id, vendor_id, version_id, vgroup_id, table_name, field_ind, field_name, en_name, lc_name, data_type, level_id, service_type, is_used, is_valid) values
    ('MP0160200100001', 1, 6, 1, 'para_bsc_1x_c_hw_v6', 1, 'F0001', 'BSC_MSCID', 'MSCID', 'number', 'L00602', 0, 1, 1),
    ('MP0160200100002', 1, 6, 1, 'para_bsc_1x_c_hw_v6', 2, 'F0002', 'BSC_BSCIP', 'BSC IP地址', 'varchar2', 'L00602', 0, 1, 1),
    ('MP0160400100001', 1, 6, 2, 'para_sector_1x_c_hw_v6', 1, 'F0001', 'CELL_PN', 'PN', 'number', 'L00604', 0, 1, 1),
    ('MP0160400100002', 1, 6, 2, 'para_sector_1x_c_hw_v6', 2, 'F0002', 'CELL_LAC', '位置区码', 'number', 'L00604', 0, 1, 1),
    ('MP0160400100003', 1, 6, 2, 'para_sector_1x_c_hw_v6', 3, 'F0003', 'CELL_NID', '网络识别码', 'number', 'L00604', 0, 1, 1),
    ('MP0160400100004', 1, 6, 2, 'para_sector_1x_c_hw_v6', 4, 'F0004', 'CELL_SID', '系统识别码', 'number', 'L00604', 0, 1, 1),
    ('MP0160500100001', 1, 6, 3, 'para_carr_1x_c_hw_v6', 1, 'F0001', 'PLTCH_PLTCHGAIN', '导频信道增益', 'number', 'L00605', 0, 1, 1),
    ('MP0160500100002', 1, 6, 3, 'para_carr_1x_c_hw_v6', 2, 'F0002', 'CCLMFLG', '信道列表消息标志', 'varchar2', 'L00605', 0, 1, 1),
    ('MP0160500100003', 1, 6, 3, 'para_carr_1x_c_hw_v6', 3, 'F0003', 'ECCLMFLG', '扩展信道列表消息标志', 'varchar2', 'L00605', 0, 1, 1),
    ('MP0160500100004', 1, 6, 3, 'para_carr_1x_c_hw_v6', 4, 'F0004', 'SRCH_WIN_A', '激活集搜索窗', 'number', 'L00605', 0, 1, 1),
    ('MP0160500100005', 1, 6, 3, 'para_carr_1x_c_hw_v6', 5, 'F0005', 'T_ADD', '导频加入门限', 'number', 'L00605', 0, 1, 1),
    ('MP0160500100007', 1, 6, 3, 'para_carr_1x_c_hw_v6', 7, 'F0007', 'CDMA1XCH_IFBCDMACH', '是否伪导频', 'varchar2', 'L00605', 0, 1, 1);
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('ParaQuery', 'L00602', 'oid,time_stamp,city_id', 1, 1),
    ('ParaQuery', 'L00604', 'oid,time_stamp,city_id,related_bsc,related_bts', 1, 2),
    ('ParaQuery', 'L00605', 'oid,time_stamp,city_id,related_bsc,related_bts,related_sector,carr_id,carr_freq', 1, 3);

-- Parameter checks (ParaCheck) on Huawei (vendor 1) v6: the external carriers' parameter table and definitions, and the
-- parameters each check reads (mod_name ..._1 = vendor 1; item_value = para_id): the multi-carrier check
-- (MultiCarrierParaCheck_1, s_comment = name), the pilot-beacon check (PilotBeacon_1, item_text the role) and the
-- external-parameter check (ExtParaCheck_ExtPara_1, _BscPara_1, _SectorPara_1, _CarrPara_1)
insert into plat_vendor_table (vendor_id, version_id, level_id, para_table, service_type) values
    (1, 6, 'L00608', 'para_extcarr_c_hw_v6', 0);
insert into plat_para_vgroup (vgroup_id, vgroup_name, parent_id, vendor_id, version_id, order_id) values
    (4, '外部载频参数', 0, 1, 6, 4);
insert into plat_para_attrdef (para_id, vendor_id, version_id, vgroup_id, table_name, field_ind, field_name, en_name, lc_name, data_type, level_id, service_type, is_used, is_valid) values
    ('MP0160800100001', 1, 6, 4, 'para_extcarr_c_hw_v6', 1, 'F0001', 'OUTCDMACH_PN', '外部载频PN', 'number', 'L00608', 0, 1, 1),
    ('MP0160800100002', 1, 6, 4, 'para_extcarr_c_hw_v6', 2, 'F0002', 'OUTCDMACH_LAC', '外部载频位置区码', 'number', 'L00608', 0, 1, 1),
    ('MP0160800100003', 1, 6, 4, 'para_extcarr_c_hw_v6', 3, 'F0003', 'OUTCDMACH_MSCID', '外部载频MSCID', 'number', 'L00608', 0, 1, 1),
    ('MP0160800100004', 1, 6, 4, 'para_extcarr_c_hw_v6', 4, 'F0004', 'OUTCDMACH_BSCIP', '外部载频BSC IP地址', 'varchar2', 'L00608', 0, 1, 1),
    ('MP0160800100005', 1, 6, 4, 'para_extcarr_c_hw_v6', 5, 'F0005', 'OUTCDMACH_NID', '外部载频网络识别码', 'number', 'L00608', 0, 1, 1),
    ('MP0160800100006', 1, 6, 4, 'para_extcarr_c_hw_v6', 6, 'F0006', 'OUTCDMACH_SID', '外部载频系统识别码', 'number', 'L00608', 0, 1, 1),
    ('MP0160800100007', 1, 6, 4, 'para_extcarr_c_hw_v6', 7, 'F0007', 'OUTCDMACH_IFBCDMACH', '外部载频是否伪导频', 'varchar2', 'L00608', 0, 1, 1);
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, s_comment, order_id) values
    ('MultiCarrierParaCheck_1', 'CDMA1XCH_IFBCDMACH', 'MP0160500100007', 1, '是否伪导频', 1),
    ('MultiCarrierParaCheck_1', 'PLTCH_PLTCHGAIN', 'MP0160500100001', 1, '导频信道增益', 2),
    ('MultiCarrierParaCheck_1', 'SRCH_WIN_A', 'MP0160500100004', 1, '激活集搜索窗', 3),
    ('MultiCarrierParaCheck_1', 'T_ADD', 'MP0160500100005', 1, '导频加入门限', 4),
    ('PilotBeacon_1', 'CCLMFLG', 'MP0160500100002', 1, null, 1),
    ('PilotBeacon_1', 'ECCLMFLG', 'MP0160500100003', 1, null, 2),
    ('PilotBeacon_1', 'PLTCH_PLTCHGAIN', 'MP0160500100001', 1, null, 3),
    ('PilotBeacon_1', 'IFBCDMACH', 'MP0160500100007', 1, null, 4),
    ('PilotBeacon_1', 'EXTCARR_IFBCDMACH', 'MP0160800100007', 1, null, 5),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_PN', 'MP0160800100001', 1, null, 1),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_LAC', 'MP0160800100002', 1, null, 2),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_MSCID', 'MP0160800100003', 1, null, 3),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_BSCIP', 'MP0160800100004', 1, null, 4),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_NID', 'MP0160800100005', 1, null, 5),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_SID', 'MP0160800100006', 1, null, 6),
    ('ExtParaCheck_ExtPara_1', 'OUTCDMACH_IFBCDMACH', 'MP0160800100007', 1, null, 7),
    ('ExtParaCheck_BscPara_1', 'BSC_MSCID', 'MP0160200100001', 1, null, 1),
    ('ExtParaCheck_BscPara_1', 'BSC_BSCIP', 'MP0160200100002', 1, null, 2),
    ('ExtParaCheck_SectorPara_1', 'CELL_PN', 'MP0160400100001', 1, null, 1),
    ('ExtParaCheck_SectorPara_1', 'CELL_LAC', 'MP0160400100002', 1, null, 2),
    ('ExtParaCheck_SectorPara_1', 'CELL_NID', 'MP0160400100003', 1, null, 3),
    ('ExtParaCheck_SectorPara_1', 'CELL_SID', 'MP0160400100004', 1, null, 4),
    ('ExtParaCheck_CarrPara_1', 'CDMA1XCH_IFBCDMACH', 'MP0160500100007', 1, null, 1);

-- 导频污染 (PilotPollutionCalculator, module PilotPollution) and 全网覆盖分析 (NetCoveringAnalysis), Huawei v6: the
-- grid, last site and BSC of the 1X records are common fields, the grid of the EV-DO records too; the pilots of the
-- last PSMM (PSMMSamplingPos Last of Config/PilotPollution.xml) are named per vendor in cdl_cfg_alysdata
-- 'PoiltPollution_*' (alias = counter id, in pilot order); the 1X T_ADD is the parameter of 'PoiltPollution_T_ADD'
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'grid_row'),
    ('CDLCommonFields', 0, 0, 'grid_col'),
    ('CDLCommonFields', 0, 0, 'last_site_oid'),
    ('CDLCommonFields', 0, 0, 'last_bsc_oid');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800501', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'grid_row', 501, 'number', '栅格行号', 1, 1, 1),
    ('ML0060000800502', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'grid_col', 502, 'number', '栅格列号', 1, 1, 1),
    ('ML0060000800503', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_site_oid', 503, 'varchar2', '结束基站', 1, 1, 1),
    ('ML0060000800504', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_bsc_oid', 504, 'varchar2', '结束BSC', 1, 1, 1),
    ('ML0060000800511', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_str1', 511, 'number', '最后PSMM导频强度1', 1, 1, 1),
    ('ML0060000800512', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_str2', 512, 'number', '最后PSMM导频强度2', 1, 1, 1),
    ('ML0060000800513', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_str3', 513, 'number', '最后PSMM导频强度3', 1, 1, 1),
    ('ML0060000800514', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_str4', 514, 'number', '最后PSMM导频强度4', 1, 1, 1),
    ('ML0060000800515', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_str5', 515, 'number', '最后PSMM导频强度5', 1, 1, 1),
    ('ML0060000800521', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_inas1', 521, 'number', '最后PSMM导频在激活集1', 1, 1, 1),
    ('ML0060000800522', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_inas2', 522, 'number', '最后PSMM导频在激活集2', 1, 1, 1),
    ('ML0060000800523', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_inas3', 523, 'number', '最后PSMM导频在激活集3', 1, 1, 1),
    ('ML0060000800524', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_inas4', 524, 'number', '最后PSMM导频在激活集4', 1, 1, 1),
    ('ML0060000800525', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_inas5', 525, 'number', '最后PSMM导频在激活集5', 1, 1, 1),
    ('ML0060000800531', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_cellid1', 531, 'number', '最后PSMM导频小区号1', 1, 1, 1),
    ('ML0060000800532', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_cellid2', 532, 'number', '最后PSMM导频小区号2', 1, 1, 1),
    ('ML0060000800533', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_cellid3', 533, 'number', '最后PSMM导频小区号3', 1, 1, 1),
    ('ML0060000800534', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_cellid4', 534, 'number', '最后PSMM导频小区号4', 1, 1, 1),
    ('ML0060000800535', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_cellid5', 535, 'number', '最后PSMM导频小区号5', 1, 1, 1),
    ('ML0060000800541', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_sectorid1', 541, 'number', '最后PSMM导频扇区号1', 1, 1, 1),
    ('ML0060000800542', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_sectorid2', 542, 'number', '最后PSMM导频扇区号2', 1, 1, 1),
    ('ML0060000800543', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_sectorid3', 543, 'number', '最后PSMM导频扇区号3', 1, 1, 1),
    ('ML0060000800544', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_sectorid4', 544, 'number', '最后PSMM导频扇区号4', 1, 1, 1),
    ('ML0060000800545', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'last_pilot_sectorid5', 545, 'number', '最后PSMM导频扇区号5', 1, 1, 1),
    ('ML0061000800501', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'grid_row', 501, 'number', '栅格行号', 1, 1, 1),
    ('ML0061000800502', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'grid_col', 502, 'number', '栅格列号', 1, 1, 1),
    ('ML0061000800511', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilot_str1', 511, 'number', '最后PSMM导频SINR1', 1, 1, 1),
    ('ML0061000800512', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilot_str2', 512, 'number', '最后PSMM导频SINR2', 1, 1, 1),
    ('ML0061000800513', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilot_str3', 513, 'number', '最后PSMM导频SINR3', 1, 1, 1),
    ('ML0061000800514', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilot_str4', 514, 'number', '最后PSMM导频SINR4', 1, 1, 1),
    ('ML0061000800515', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilot_str5', 515, 'number', '最后PSMM导频SINR5', 1, 1, 1),
    ('ML0061000800521', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilotset1', 521, 'number', '最后PSMM导频集1', 1, 1, 1),
    ('ML0061000800522', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilotset2', 522, 'number', '最后PSMM导频集2', 1, 1, 1),
    ('ML0061000800523', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilotset3', 523, 'number', '最后PSMM导频集3', 1, 1, 1),
    ('ML0061000800524', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilotset4', 524, 'number', '最后PSMM导频集4', 1, 1, 1),
    ('ML0061000800525', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_pilotset5', 525, 'number', '最后PSMM导频集5', 1, 1, 1),
    ('ML0061000800531', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_cellid1', 531, 'number', '最后PSMM导频小区号1', 1, 1, 1),
    ('ML0061000800532', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_cellid2', 532, 'number', '最后PSMM导频小区号2', 1, 1, 1),
    ('ML0061000800533', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_cellid3', 533, 'number', '最后PSMM导频小区号3', 1, 1, 1),
    ('ML0061000800534', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_cellid4', 534, 'number', '最后PSMM导频小区号4', 1, 1, 1),
    ('ML0061000800535', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_cellid5', 535, 'number', '最后PSMM导频小区号5', 1, 1, 1),
    ('ML0061000800541', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_sectorid1', 541, 'number', '最后PSMM导频扇区号1', 1, 1, 1),
    ('ML0061000800542', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_sectorid2', 542, 'number', '最后PSMM导频扇区号2', 1, 1, 1),
    ('ML0061000800543', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_sectorid3', 543, 'number', '最后PSMM导频扇区号3', 1, 1, 1),
    ('ML0061000800544', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_sectorid4', 544, 'number', '最后PSMM导频扇区号4', 1, 1, 1),
    ('ML0061000800545', 1, 6, 1, 'cdl_raw_do_[cityId]_hwv6', 'last_do_sectorid5', 545, 'number', '最后PSMM导频扇区号5', 1, 1, 1);
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('PoiltPollution_T_ADD', 1, 6, 'T_ADD', 'MP0160400000001'),
    ('PoiltPollution_Strength_Last', 1, 6, '1', 'ML0060000800511'),
    ('PoiltPollution_Strength_Last', 1, 6, '2', 'ML0060000800512'),
    ('PoiltPollution_Strength_Last', 1, 6, '3', 'ML0060000800513'),
    ('PoiltPollution_Strength_Last', 1, 6, '4', 'ML0060000800514'),
    ('PoiltPollution_Strength_Last', 1, 6, '5', 'ML0060000800515'),
    ('PoiltPollution_AS_Last', 1, 6, '1', 'ML0060000800521'),
    ('PoiltPollution_AS_Last', 1, 6, '2', 'ML0060000800522'),
    ('PoiltPollution_AS_Last', 1, 6, '3', 'ML0060000800523'),
    ('PoiltPollution_AS_Last', 1, 6, '4', 'ML0060000800524'),
    ('PoiltPollution_AS_Last', 1, 6, '5', 'ML0060000800525'),
    ('PoiltPollution_R_Site_Last', 1, 6, '1', 'ML0060000800531'),
    ('PoiltPollution_R_Site_Last', 1, 6, '2', 'ML0060000800532'),
    ('PoiltPollution_R_Site_Last', 1, 6, '3', 'ML0060000800533'),
    ('PoiltPollution_R_Site_Last', 1, 6, '4', 'ML0060000800534'),
    ('PoiltPollution_R_Site_Last', 1, 6, '5', 'ML0060000800535'),
    ('PoiltPollution_R_Sector_Last', 1, 6, '1', 'ML0060000800541'),
    ('PoiltPollution_R_Sector_Last', 1, 6, '2', 'ML0060000800542'),
    ('PoiltPollution_R_Sector_Last', 1, 6, '3', 'ML0060000800543'),
    ('PoiltPollution_R_Sector_Last', 1, 6, '4', 'ML0060000800544'),
    ('PoiltPollution_R_Sector_Last', 1, 6, '5', 'ML0060000800545'),
    ('PoiltPollution_DO_Strength_Last', 1, 6, '1', 'ML0061000800511'),
    ('PoiltPollution_DO_Strength_Last', 1, 6, '2', 'ML0061000800512'),
    ('PoiltPollution_DO_Strength_Last', 1, 6, '3', 'ML0061000800513'),
    ('PoiltPollution_DO_Strength_Last', 1, 6, '4', 'ML0061000800514'),
    ('PoiltPollution_DO_Strength_Last', 1, 6, '5', 'ML0061000800515'),
    ('PoiltPollution_DO_hwPilotSet_Last', 1, 6, '1', 'ML0061000800521'),
    ('PoiltPollution_DO_hwPilotSet_Last', 1, 6, '2', 'ML0061000800522'),
    ('PoiltPollution_DO_hwPilotSet_Last', 1, 6, '3', 'ML0061000800523'),
    ('PoiltPollution_DO_hwPilotSet_Last', 1, 6, '4', 'ML0061000800524'),
    ('PoiltPollution_DO_hwPilotSet_Last', 1, 6, '5', 'ML0061000800525'),
    ('PoiltPollution_DO_hwCellId_Last', 1, 6, '1', 'ML0061000800531'),
    ('PoiltPollution_DO_hwCellId_Last', 1, 6, '2', 'ML0061000800532'),
    ('PoiltPollution_DO_hwCellId_Last', 1, 6, '3', 'ML0061000800533'),
    ('PoiltPollution_DO_hwCellId_Last', 1, 6, '4', 'ML0061000800534'),
    ('PoiltPollution_DO_hwCellId_Last', 1, 6, '5', 'ML0061000800535'),
    ('PoiltPollution_DO_hwSectorId_Last', 1, 6, '1', 'ML0061000800541'),
    ('PoiltPollution_DO_hwSectorId_Last', 1, 6, '2', 'ML0061000800542'),
    ('PoiltPollution_DO_hwSectorId_Last', 1, 6, '3', 'ML0061000800543'),
    ('PoiltPollution_DO_hwSectorId_Last', 1, 6, '4', 'ML0061000800544'),
    ('PoiltPollution_DO_hwSectorId_Last', 1, 6, '5', 'ML0061000800545');

-- 全网覆盖分析 (NetCoveringAnalysis.GetCounterList / GetCommonFieldList): the analysis items of every vendor
insert into mod_net_covering (cdl_en_name, cdl_field_name, cdl_lc_name, cdl_max_scope, cdl_min_scope, con_type, is_valid, vendor_id, version_id, operation_type, order_id, service_type, filter_str) values
    ('CallLen', 'call_len', '通话时长', null, 0, 0, 1, 0, 6, null, 1, 0, null),
    ('AbnormalCfc', '*cfc', '非正常释放', null, null, 0, 1, 0, 6, null, 2, 0, null);

-- VIP records table of TORTAVIA (VIPCustomerQuery; VipAnalysisQuery names the same table for vendor 2)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('VIPUser', '1X_2_6', 'cdl_raw_1x_vip_ztev8', 1, 3);

-- LAC optimisation (LacOptimizeOnHW, LacOptimizeOnTortavia; content = the name the code reads, alias = para_id or
-- counter id): LACSize_Perf the paging channel rate, slot cycle index, TCH traffic and ECAM resends, CheckLacSize the
-- LAC, LacRegZone the registration zone; LacTraffic (vendor 0, version 6) the traffic of perf_sector_1x_c_3
insert into plat_para_attrdef (para_id, vendor_id, version_id, table_name, field_name, lc_name, level_id, service_type, is_used, is_valid) values
    ('MP0160400000011', 1, 6, 'para_sector_1x_c_hw_v6', 'sctschm_prat', '寻呼信道速率模式', 'L00604', 0, 1, 1),
    ('MP0160400000012', 1, 6, 'para_sector_1x_c_hw_v6', 'lac', '位置区码', 'L00604', 0, 1, 1),
    ('MP0160500000011', 1, 6, 'para_carr_1x_c_hw_v6', 'spm_maxtsprdidx', '最大时隙周期指数', 'L00605', 0, 1, 1),
    ('MP0160500000012', 1, 6, 'para_carr_1x_c_hw_v6', 'reg_zone', '登记区', 'L00605', 0, 1, 1),
    ('MP0260400000011', 2, 6, 'para_sector_1x_c_tortavia_v6', 'pagech_prat', '寻呼信道速率', 'L00604', 0, 1, 1),
    ('MP0260400000012', 2, 6, 'para_sector_1x_c_tortavia_v6', 'max_slot_cycle_index', '最大时隙周期指数', 'L00604', 0, 1, 1),
    ('MP0260400000013', 2, 6, 'para_sector_1x_c_tortavia_v6', 'ecamrepmaxnum', 'ECAM最大重发次数', 'L00604', 0, 1, 1),
    ('MP0260400000014', 2, 6, 'para_sector_1x_c_tortavia_v6', 'lac', '位置区码', 'L00604', 0, 1, 1),
    ('MP0260400000015', 2, 6, 'para_sector_1x_c_tortavia_v6', 'reg_zone', '登记区', 'L00604', 0, 1, 1);
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC9960400000023', 0, 6, 'perf_sector_1x_c', 'TCH话务量', 'F0023', 'L00604', null, 1, 1, 1, 1);
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('LACSize_Perf', 1, 6, 'CELL_SCTSCHM_PRAT', 'MP0160400000011'),
    ('LACSize_Perf', 1, 6, 'CDMA1XCH_SPM_MAXTSPRDIDX', 'MP0160500000011'),
    ('LACSize_Perf', 1, 6, 'TCH话务量', 'MC0060400000016'),
    ('CheckLacSize', 1, 6, 'LACID', 'MP0160400000012'),
    ('LacRegZone', 1, 6, 'RegZone', 'MP0160500000012'),
    ('LACSize_Perf', 2, 6, 'pagech_prat', 'MP0260400000011'),
    ('LACSize_Perf', 2, 6, 'max_slot_cycle_index', 'MP0260400000012'),
    ('LACSize_Perf', 2, 6, 'TCH话务量', 'MC0260500000003'),
    ('LACSize_Perf', 2, 6, 'ecamrepmaxnum', 'MP0260400000013'),
    ('CheckLacSize', 2, 6, 'LACID', 'MP0260400000014'),
    ('LacRegZone', 2, 6, 'RegZone', 'MP0260400000015'),
    ('LacTraffic', 0, 6, 'TCH话务量', 'MC9960400000023');

-- Border optimisation (QueryBaseData): the views of the cells' configuration (cell), Huawei v6 parameters (para1X 1 6)
-- and performance (perf1X; a column MC... is a counter, read by its field)
insert into cfg_obj_attr (obj_type, layer, net_type, view_name, table_name, date_field, column_name, caption, order_id) values
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'oid', '小区OID', 1),
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'related_bsc', '所属BSC', 2),
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'related_bts', '所属BTS', 3),
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'lc_name', '小区名称', 4),
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'pn', 'PN', 5),
    ('cell', '0', '6', '小区网元数据', 'ne_sector_c', 'time_stamp', 'lac', 'LAC', 6),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 'oid', '小区OID', 1),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 'related_bsc', '所属BSC', 2),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 'related_bts', '所属BTS', 3),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 'lc_name', '小区名称', 4),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 't_add', 'T_ADD', 5),
    ('para1X', '1', '6', '华为V6扇区参数', 'para_sector_1x_c_hw_v6', 'time_stamp', 'handoffmode', '切换模式', 6),
    ('perf1X', '0', '6', '小区性能数据', 'perf_sector_1x_c_3', 'start_time', 'oid', '小区OID', 1),
    ('perf1X', '0', '6', '小区性能数据', 'perf_sector_1x_c_3', 'start_time', 'related_bsc', '所属BSC', 2),
    ('perf1X', '0', '6', '小区性能数据', 'perf_sector_1x_c_3', 'start_time', 'related_bts', '所属BTS', 3),
    ('perf1X', '0', '6', '小区性能数据', 'perf_sector_1x_c_3', 'start_time', 's_hour', '小时', 4),
    ('perf1X', '0', '6', '小区性能数据', 'perf_sector_1x_c_3', 'start_time', 'MC9960400000023', 'TCH话务量', 5);

-- 数据完整性 (DataPerfectChk): the NE levels whose collected PM data (PerfPerfectChk, plat_gap_pm_loginfo) and
-- parameter data (ParaPerfectChk, plat_gap_para_bscloginfo) are checked per BSC
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('PerfPerfectChk', 'BSC', 'L00602', 1, 1),
    ('PerfPerfectChk', '扇区', 'L00604', 1, 2),
    ('PerfPerfectChk', '载频', 'L00605', 1, 3),
    ('ParaPerfectChk', 'BSC', 'L00602', 1, 1),
    ('ParaPerfectChk', '扇区', 'L00604', 1, 2);

-- Neighbour change analysis (IAdjChangeAlys): per vendor and version the carrier adjacency table (data_type 3, level
-- L00607), the key of a neighbour relation (the carrier and its neighbour number), the time column and the parameters
-- that can be compared
insert into mod_datachange_data (data_id, data_name, data_type, vendor_id, version_id, objlevel_id, table_name, key_fieldlist, time_fieldname, is_valid, order_id) values
    (301, '邻区', 3, 1, 6, 'L00607', 'para_adjcarrsf_1x_c_hw_v6', 'oid,adj_no', 'time_stamp', 1, 1),
    (302, '邻区', 3, 2, 3, 'L00607', 'para_adjcarr_1x_c_tortavia_v3', 'oid,adj_no', 'time_stamp', 1, 2),
    (304, '邻区', 3, 4, 32, 'L00607', 'para_adjcarr_1x_c_atl_v32', 'oid,adj_no', 'time_stamp', 1, 3);
insert into mod_datachange_para (data_id, para_name, field_name, is_valid, order_id) values
    (301, '目标载频', 'tgt_oid', 1, 1), (301, '目标PN', 'tgt_pn', 1, 2), (301, '切换方式', 'ho_method', 1, 3), (301, '外部邻区', 'is_extnbr', 1, 4),
    (302, '目标载频', 'tgt_oid', 1, 1), (302, '目标PN', 'tgt_pn', 1, 2), (302, '切换方式', 'ho_method', 1, 3), (302, '外部邻区', 'is_extnbr', 1, 4),
    (304, '目标载频', 'tgt_oid', 1, 1), (304, '目标PN', 'tgt_pn', 1, 2), (304, '切换方式', 'ho_method', 1, 3), (304, '外部邻区', 'is_extnbr', 1, 4);

-- PN analysis (IPNAnalysis.GetPilotInc): the pilot increment parameter of TORTAVIA (sector parameter pn_inc); a vendor
-- without a row gets the increment 4
insert into mod_common_paraview (view_para_id, vendor_id, version_id, level_id, table_name, column_name, is_expression) values
    (20, 2, 6, 'L00604', 'para_sector_1x_c_tortavia_v6', 'pn_inc', 0);

-- Alarms, monitoring and KPI trends.
-- 告警查询的其余结果列 (WholeNetMonitor's alarm details translate type, category, severity, the three flags and the city)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('QueryAlarm', '告警分类', 'category', 1, 12),
    ('QueryAlarm', '地市', 'city_id', 1, 13),
    ('QueryAlarm', '是否清除', 'is_cleared', 1, 14),
    ('QueryAlarm', '是否确认', 'is_acked', 1, 15),
    ('QueryAlarm', '是否派单', 'isassign', 1, 16),
    ('AlarmVendors', '华为', 'HW', 1, 1),
    ('AlarmVendors', 'TORTAVIA', 'TORTAVIA', 1, 2),
    ('AlarmVendors', '阿尔卡特朗讯', 'ALU', 1, 3),
    ('AlarmObjLevels', 'MSC', 'MSC', 1, 1),
    ('AlarmObjLevels', 'BSC', 'BSC', 1, 2),
    ('AlarmObjLevels', '基站', 'BTS', 1, 3),
    ('AlarmObjLevels', '扇区', 'SECTOR', 1, 4),
    ('AlarmObjLevels', '载频', 'CARR', 1, 5),
    ('ChangeTrend', 'BSC', 'L00602', 1, 1),
    ('ChangeTrend', '基站', 'L00603', 1, 2),
    ('ChangeTrend', '扇区', 'L00604', 1, 3),
    ('ChangeTrend', '载频', 'L00605', 1, 4),
    ('PmChangeAlys', '平均值', '1', 1, 1),
    ('PmChangeAlys', '最大值', '2', 1, 2),
    ('PmChangeAlys', '最小值', '3', 1, 3),
    ('AutoMonitor', 'BSC', 'L00602', 1, 1),
    ('AutoMonitor', '基站', 'L00603', 1, 2),
    ('AutoMonitor', '扇区', 'L00604', 1, 3);

-- Alarm dictionaries (plat_dict): 1 alarm type (ITU-T X.733), 3 severity, 5 cleared, 6 acknowledged, 7 dispatched
insert into plat_dict (type_id, dict_id, dict_val, order_id) values
    (1, 1, '通信告警', '1'), (1, 2, '服务质量告警', '2'), (1, 3, '处理错误告警', '3'), (1, 4, '设备告警', '4'), (1, 5, '环境告警', '5'),
    (3, 1, '紧急', '1'), (3, 2, '重要', '2'), (3, 3, '次要', '3'), (3, 4, '提示', '4'),
    (5, 0, '未清除', '1'), (5, 1, '已清除', '2'),
    (6, 0, '未确认', '1'), (6, 1, '已确认', '2'),
    (7, 0, '未派单', '1'), (7, 1, '已派单', '2');

-- NE levels (plat_obj_level): the district level of a monitor instance's districts
insert into plat_obj_level (level_id, level_name) values
    ('L00691', '区县');

-- Whole-network monitor: the cities' KPI table (level L00600, all vendors) and its counters; the TopN counters
insert into plat_vendor_table (vendor_id, version_id, level_id, perf_table, cdl_table, service_type) values
    (0, 6, 'L00600', 'perf_city_1x_c_3', null, 0);
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0060000000016', 0, 6, 'perf_city_1x_c', 'TCH话务量(Erl)', 'F0016', 'L00600', null, 1, 1, 1, 1),
    ('MC0060000000021', 0, 6, 'perf_city_1x_c', 'TCH掉话率(%)', 'F0021', 'L00600', 6, 1, 1, 1, 1);
insert into cfg_topn_counter (counter_id, counter_name, level_id, topn_num, topn_type, topn_range, topn_gp, table_name, is_valid, order_id) values
    ('MC0060400000021', 'TCH掉话率(%)', 'L00604', 10, 'desc', 0, '2', 'alys_sector_topn', 1, 1),
    ('MC0060400000003', '呼叫建立成功率(%)', 'L00604', 10, 'asc', 0, '2', 'alys_sector_topn', 1, 2);

-- Trouble cases: the FTP folder of the attachments
insert into cfg_app_config (app_key, app_value, remark) values
    ('SickFileFtpRoot', 'ftp://rnop:rnop@localhost/sickcases/', '网元病案例附件的FTP目录');

-- Hot spots: attribute views of hot spots (hp), access points (ap) and their traffic (hpPerf, apPerf)
insert into cfg_obj_attr (obj_type, layer, net_type, view_name, table_name, date_field, column_name, caption, order_id) values
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'oid', '热点OID', 1),
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'lc_name', '热点名称', 2),
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'hp_address', '地址', 3),
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'hp_lon', '经度', 4),
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'hp_lat', '纬度', 5),
    ('hp', '0', '6', 'DTHotPoint', 'necur_hp_wlan', 'time_stamp', 'hp_ap_count', 'AP数', 6),
    ('ap', '0', '6', 'DTAccessPoint', 'necur_ap_wlan', 'time_stamp', 'oid', 'AP OID', 1),
    ('ap', '0', '6', 'DTAccessPoint', 'necur_ap_wlan', 'time_stamp', 'lc_name', 'AP名称', 2),
    ('ap', '0', '6', 'DTAccessPoint', 'necur_ap_wlan', 'time_stamp', 'related_hp', '所属热点', 3),
    ('ap', '0', '6', 'DTAccessPoint', 'necur_ap_wlan', 'time_stamp', 'ssid', 'SSID', 4),
    ('ap', '0', '6', 'DTAccessPoint', 'necur_ap_wlan', 'time_stamp', 'address', '地址', 5),
    ('hpPerf', '0', '6', 'DTHotPointPerf', 'perf_hp_c_wlan_3', 'start_time', 'oid', '热点OID', 1),
    ('hpPerf', '0', '6', 'DTHotPointPerf', 'perf_hp_c_wlan_3', 'start_time', 'lc_name', '热点名称', 2),
    ('hpPerf', '0', '6', 'DTHotPointPerf', 'perf_hp_c_wlan_3', 'start_time', 'start_time', '时间', 3),
    ('hpPerf', '0', '6', 'DTHotPointPerf', 'perf_hp_c_wlan_3', 'start_time', 'F0012', '接收流量(字节)', 4),
    ('hpPerf', '0', '6', 'DTHotPointPerf', 'perf_hp_c_wlan_3', 'start_time', 'F0013', '发送流量(字节)', 5),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'oid', 'AP OID', 1),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'lc_name', 'AP名称', 2),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'related_hp', '所属热点', 3),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'start_time', '时间', 4),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'F0012', '接收流量(字节)', 5),
    ('apPerf', '0', '6', 'DTAccessPointPerf', 'perf_ap_c_wlan_3', 'start_time', 'F0013', '发送流量(字节)', 6);

-- Cell and sector analyses (Specialties): the access distance reads each record's vendor, version and first pilot
-- (common fields of the raw tables) and, for TORTAVIA v6, the common fields it needs besides those above
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content) values
    ('CDLCommonFields', 0, 0, 'vendor_id'),
    ('CDLCommonFields', 0, 0, 'version_id'),
    ('CDLCommonFields', 0, 0, 'init_pilot_str');
insert into cdl_cfg_counter_def (cdl_id, vendor_id, version_id, service_type, table_name, field_name, field_ind, data_type, lc_name, is_used, is_valid, is_show) values
    ('ML0060000800601', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'vendor_id', 601, 'number', '厂家', 1, 1, 1),
    ('ML0060000800602', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'version_id', 602, 'number', '版本', 1, 1, 1),
    ('ML0060000800603', 1, 6, 0, 'cdl_raw_1x_[cityId]_hwv6', 'init_pilot_str', 603, 'number', '起始导频强度', 1, 1, 1),
    ('ML4320000800601', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'vendor_id', 601, 'number', '厂家', 1, 1, 1),
    ('ML4320000800602', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'version_id', 602, 'number', '版本', 1, 1, 1),
    ('ML4320000800603', 4, 32, 0, 'cdl_raw_1x_[cityId]_atl32', 'init_pilot_str', 603, 'number', '起始导频强度', 1, 1, 1),
    ('ML0260000800601', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'vendor_id', 601, 'number', '厂家', 1, 1, 1),
    ('ML0260000800602', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'version_id', 602, 'number', '版本', 1, 1, 1),
    ('ML0260000800603', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_pilot_str', 603, 'number', '起始导频强度', 1, 1, 1),
    ('ML0260000800604', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_carr_freq', 604, 'number', '起始频点', 1, 1, 1),
    ('ML0260000800605', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'cfc', 605, 'number', 'CFC', 1, 1, 1),
    ('ML0260000800606', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'cur_subscriber_number', 606, 'varchar2', '本端号码', 1, 1, 1),
    ('ML0260000800607', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_lon', 607, 'number', '起始经度', 1, 1, 1),
    ('ML0260000800608', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_lat', 608, 'number', '起始纬度', 1, 1, 1),
    ('ML0260000800609', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'init_pilot_oneway_delay', 609, 'number', '起始导频单向时延', 1, 1, 1),
    ('ML0260000800610', 2, 6, 0, 'cdl_raw_1x_[cityId]_tortaviav6', 'service_type', 610, 'number', '业务类型', 1, 1, 1);
-- the counters of the sector service quality (SectorAnlyse: content = common field of the raw table, alias = caption)
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('SectorQualityCounters', 1, 6, 'call_len', '通话时长(秒)'),
    ('SectorQualityCounters', 1, 6, 'init_pilot_str', '起始导频强度'),
    ('SectorQualityCounters', 4, 32, 'call_len', '通话时长(秒)'),
    ('SectorQualityCounters', 4, 32, 'init_pilot_str', '起始导频强度');
-- the Huawei v6 sector-pair switch counts (AdjSwitchCount) and the pollution columns of the raw table (CarrPolluteAlys:
-- I = the start of the call, L = its end; the hand-off count is an expression, the others columns of the table cdl)
insert into cdl_cfg_alysdata (module_name, vendor_id, version_id, content, alias) values
    ('DTAdjSwitchCount', 1, 6, 'perf_adjsector_1x_c_hw_v6_3', 'TableName'),
    ('DTAdjSwitchCount', 1, 6, 'F0001', 'CountColName'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl_raw_1x_[cityId]_hwv6', 'TableName'),
    ('DTCarrPolluteAlys', 1, 6, 'init_carr_freq', 'ICarrFreqColName'),
    ('DTCarrPolluteAlys', 1, 6, 'init_sector_oid', 'ISectorOidColName'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.init_nrf3_ho', 'INrf3Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf3_paf', 'INrf3Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf3_site', 'INrf3Site'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.init_nrf4_ho', 'INrf4Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf4_paf', 'INrf4Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf4_site', 'INrf4Site'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.init_nrf5_ho', 'INrf5Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf5_paf', 'INrf5Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'init_nrf5_site', 'INrf5Site'),
    ('DTCarrPolluteAlys', 1, 6, 'last_carr_freq', 'LCarrFreqColName'),
    ('DTCarrPolluteAlys', 1, 6, 'last_sector_oid', 'LSectorOidColName'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.last_nrf3_ho', 'LNrf3Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf3_paf', 'LNrf3Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf3_site', 'LNrf3Site'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.last_nrf4_ho', 'LNrf4Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf4_paf', 'LNrf4Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf4_site', 'LNrf4Site'),
    ('DTCarrPolluteAlys', 1, 6, 'cdl.last_nrf5_ho', 'LNrf5Ho'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf5_paf', 'LNrf5Paf'),
    ('DTCarrPolluteAlys', 1, 6, 'last_nrf5_site', 'LNrf5Site');

-- Overloaded network elements (OverCountBLL, Huawei only): the counters offered (mod_common_cfgdata 'OverloadCount_1',
-- item_text = name, item_value = counter id) and their definitions; the analysis names these four counters itself
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0169260050001', 1, 6, 'perf_carr_do_c_hw_v6', '用户平均速率(kbps)', 'F0001', 'L00605', null, 1, 2, 1, 1),
    ('MC0169260050004', 1, 6, 'perf_carr_do_c_hw_v6', 'DRC平均申请速率(kbps)', 'F0004', 'L00605', null, 1, 2, 1, 1),
    ('MC0169260050005', 1, 6, 'perf_carr_do_c_hw_v6', '前向时隙占用率(%)', 'F0005', 'L00605', null, 1, 2, 1, 1),
    ('MC0161654517294', 1, 6, 'perf_carr_do_c_hw_v6_part2', '平均激活用户数', 'F0001', 'L00605', null, 1, 2, 1, 1);
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('OverloadCount_1', '用户平均速率(kbps)', 'MC0169260050001', 1, 1),
    ('OverloadCount_1', 'DRC平均申请速率(kbps)', 'MC0169260050004', 1, 2),
    ('OverloadCount_1', '前向时隙占用率(%)', 'MC0169260050005', 1, 3),
    ('OverloadCount_1', '平均激活用户数', 'MC0161654517294', 1, 4);

-- Repeater analysis (RepeaterAlys.GetTchTraffic): the counters offered by default (item_text = name, item_value = counter id)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('RepeaterAnlys_DefaultIndex', 'TCH话务量(不含切换)(话音)', 'MC0060400000016', 1, 1),
    ('RepeaterAnlys_DefaultIndex', 'TCH掉话次数', 'MC0060400000020', 1, 2),
    ('RepeaterAnlys_DefaultIndex', 'TCH掉话率(%)', 'MC0060400000021', 1, 3);

-- New-site analysis (NewSiteAlys): the traffic counter whose change it sums (NewSiteAnlys, the first one) and the
-- counters offered by default (NewSiteAnlys_DefaultIndex)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('NewSiteAnlys', '话务量强度(Erl)', 'MC0060500000201', 1, 1),
    ('NewSiteAnlys_DefaultIndex', 'TCH掉话次数', 'MC0060500000010', 1, 1);

-- Radio-resource statistics (RadioResStat): the levels (item_value = level: L00690 city, L00691 district, L00602 BSC)
-- and the resources, by the ids CounterData.GetTableName knows (6 sites in ne_bts_c, 2 sectors)
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('RadioResStat', '地市', 'L00690', 1, 1),
    ('RadioResStat', '区县', 'L00691', 1, 2),
    ('RadioResStat', 'BSC', 'L00602', 1, 3);
insert into mod_radioresstat_cfg_resinfo (res_id, res_name, parent_id, field_name, s_comment, is_valid) values
    (6, '基站', 0, 'bts_num', 'select {0}, count(*) from ne_bts_c where serial_no=0{1} group by {0}', 1),
    (2, '扇区', 0, 'sector_num', 'select {0}, count(*) from ne_sector_c where serial_no=0{1} group by {0}', 1);

-- Custom query (Query.GetSupportLevel): the NE levels a custom query supports
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('CustomQuery', '基站', 'L00603', 1, 1),
    ('CustomQuery', '扇区', 'L00604', 1, 2),
    ('CustomQuery', '载频', 'L00605', 1, 3);

-- Cell drill-down (CellAlys.CellCounterTrend, GetAdjCellPerf): the counters of a cell's hourly trend
insert into mod_common_cfgdata (mod_name, item_text, item_value, is_valid, order_id) values
    ('CellCounterTrend', 'TCH话务量', 'MC0060400000016', 1, 1),
    ('CellCounterTrend', 'TCH掉话次数', 'MC0060400000020', 1, 2);

-- Reports (TchDropReport, TchBlockReport/TchBlockFlow, TchSwitchReport/TchSwitchFlow, TchConReport): the counters
-- they name, on the Huawei v6 cell (L00604) and site (L00603) tables, the Huawei v6 carrier table perf_carr_c_hw_v6 and
-- the TORTAVIA v3 carrier table perf_carr1x_c_tortavia_v3 (L00605), which the reports know by these names; the field
-- of a counter is F and the last four digits of its id (TORTAVIA's drop reasons F2606, F2607, connection reasons F08xx)
insert into plat_pm_counter_def (counter_id, vendor_id, version_id, table_name, lc_name, field_name, level_id, unit_id, counter_type, service_type, is_used, is_valid) values
    ('MC0060400000002', 1, 6, 'perf_sector_1x_c_hw_v6', '呼叫建立成功次数', 'F0002', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000007', 1, 6, 'perf_sector_1x_c_hw_v6', '切换请求次数(硬切换)', 'F0007', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000008', 1, 6, 'perf_sector_1x_c_hw_v6', '切换成功次数(硬切换)', 'F0008', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000009', 1, 6, 'perf_sector_1x_c_hw_v6', '切换请求次数(软切换)', 'F0009', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000010', 1, 6, 'perf_sector_1x_c_hw_v6', '切换成功次数(软切换)', 'F0010', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000013', 1, 6, 'perf_sector_1x_c_hw_v6', '切换成功次数(软+硬)', 'F0013', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000014', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH发起次数', 'F0014', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000015', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH话务量(含切换)(话音)', 'F0015', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000019', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH掉话率', 'F0019', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000033', 1, 6, 'perf_sector_1x_c_hw_v6', 'TCH试呼次数', 'F0033', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000035', 1, 6, 'perf_sector_1x_c_hw_v6', '软切换因子(话音)', 'F0035', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000037', 1, 6, 'perf_sector_1x_c_hw_v6', 'CE,PP和WC导致拥塞次数(话音)', 'F0037', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000040', 1, 6, 'perf_sector_1x_c_hw_v6', 'PP拥塞次数(话音)', 'F0040', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000041', 1, 6, 'perf_sector_1x_c_hw_v6', '软切换成功率(%)', 'F0041', 'L00604', 6, 1, 1, 1, 1),
    ('MC0060400000088', 1, 6, 'perf_sector_1x_c_hw_v6', 'CE,PP和WC导致拥塞次数(数据)', 'F0088', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000091', 1, 6, 'perf_sector_1x_c_hw_v6', 'PP拥塞次数(数据)', 'F0091', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000106', 1, 6, 'perf_sector_1x_c_hw_v6', '软切换因子', 'F0106', 'L00604', null, 1, 1, 1, 1),
    ('MC0060400000111', 1, 6, 'perf_sector_1x_c_hw_v6', 'PP拥塞次数', 'F0111', 'L00604', null, 1, 1, 1, 1),
    ('MC0060300000037', 1, 6, 'perf_bts_c_hw_v6', 'CE,PP和WC导致拥塞次数(话音)', 'F0037', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000040', 1, 6, 'perf_bts_c_hw_v6', 'PP拥塞次数(话音)', 'F0040', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000046', 1, 6, 'perf_bts_c_hw_v6', 'TCH拥塞次数', 'F0046', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000047', 1, 6, 'perf_bts_c_hw_v6', 'TCH拥塞率', 'F0047', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000066', 1, 6, 'perf_bts_c_hw_v6', 'TCH话务量(含切换)', 'F0066', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000093', 1, 6, 'perf_bts_c_hw_v6', 'CE,PP和WC导致拥塞次数(数据)', 'F0093', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000096', 1, 6, 'perf_bts_c_hw_v6', 'PP拥塞次数(数据)', 'F0096', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000113', 1, 6, 'perf_bts_c_hw_v6', 'CE,PP和WC导致拥塞次数', 'F0113', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000116', 1, 6, 'perf_bts_c_hw_v6', 'PP拥塞次数', 'F0116', 'L00603', null, 1, 1, 1, 1),
    ('MC0060300000174', 1, 6, 'perf_bts_c_hw_v6', 'EV-DO会话建立拥塞次数', 'F0174', 'L00603', null, 1, 1, 1, 1),
    ('MC0168888900001', 1, 6, 'perf_carr_c_hw_v6', 'TCH指配请求次数', 'F0001', 'L00605', null, 1, 1, 1, 1),
    ('MC0168888900002', 1, 6, 'perf_carr_c_hw_v6', 'TCH指配成功次数', 'F0002', 'L00605', null, 1, 1, 1, 1),
    ('MC0168888900026', 1, 6, 'perf_carr_c_hw_v6', 'TCH掉话次数_语音', 'F0026', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800428233', 1, 6, 'perf_carr_c_hw_v6', 'A1接口失败次数-CS', 'F8233', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800428234', 1, 6, 'perf_carr_c_hw_v6', '分配呼叫资源失败次数-CS', 'F8234', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800428235', 1, 6, 'perf_carr_c_hw_v6', '捕获反向业务信道前导失败次数-CS', 'F8235', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800428236', 1, 6, 'perf_carr_c_hw_v6', 'A1接口失败次数', 'F8236', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800528239', 1, 6, 'perf_carr_c_hw_v6', '业务信道信令交互失败次数-CS', 'F8239', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800528240', 1, 6, 'perf_carr_c_hw_v6', '分配呼叫资源失败次数', 'F8240', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800528241', 1, 6, 'perf_carr_c_hw_v6', '捕获反向业务信道前导失败次数', 'F8241', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800528242', 1, 6, 'perf_carr_c_hw_v6', '业务信道信令交互失败次数', 'F8242', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628608', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(Erasure帧多)-CS-IS95', 'F8608', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628609', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(收不到反向帧)-CS-IS95', 'F8609', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628610', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(Abis接口)-CS-IS95', 'F8610', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628611', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(A2接口)-CS-IS95', 'F8611', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628612', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(硬切换失败)-CS-IS95', 'F8612', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628613', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(其它)-CS-IS95', 'F8613', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628614', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(Erasure帧多)-CS-IS2000', 'F8614', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628615', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(收不到反向帧)-CS-IS2000', 'F8615', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628616', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(Abis接口)-CS-IS2000', 'F8616', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628617', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(A2接口)-CS-IS2000', 'F8617', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628618', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(硬切换失败)-CS-IS2000', 'F8618', 'L00605', null, 1, 1, 1, 1),
    ('MC0162800628619', 1, 6, 'perf_carr_c_hw_v6', '掉话次数(其它)-CS-IS2000', 'F8619', 'L00605', null, 1, 1, 1, 1),
    ('MC0260888900039', 2, 3, 'perf_carr1x_c_tortavia_v3', 'TCH掉话次数_语音', 'F0039', 'L00605', null, 1, 1, 1, 1),
    ('MC0260888900139', 2, 3, 'perf_carr1x_c_tortavia_v3', '连接请求次数', 'F0139', 'L00605', null, 1, 1, 1, 1),
    ('MC0260888900142', 2, 3, 'perf_carr1x_c_tortavia_v3', '连接成功次数', 'F0142', 'L00605', null, 1, 1, 1, 1),
    ('MC0260100800007', 2, 3, 'perf_carr1x_c_tortavia_v3', '普通呼叫外部中断', 'F0807', 'L00605', null, 1, 1, 1, 1),
    ('MC0260100800008', 2, 3, 'perf_carr1x_c_tortavia_v3', '普通呼叫拥塞', 'F0808', 'L00605', null, 1, 1, 1, 1),
    ('MC0260100800009', 2, 3, 'perf_carr1x_c_tortavia_v3', '普通呼叫其它原因', 'F0809', 'L00605', null, 1, 1, 1, 1),
    ('MC0260100800012', 2, 3, 'perf_carr1x_c_tortavia_v3', '软切换呼叫外部中断', 'F0812', 'L00605', null, 1, 1, 1, 1),
    ('MC0260100800013', 2, 3, 'perf_carr1x_c_tortavia_v3', '软切换呼叫拥塞', 'F0813', 'L00605', null, 1, 1, 1, 1),
    ('MC0260102600006', 2, 3, 'perf_carr1x_c_tortavia_v3', '掉话次数(坏帧导致掉话)', 'F2606', 'L00605', null, 1, 1, 1, 1),
    ('MC0260102600007', 2, 3, 'perf_carr1x_c_tortavia_v3', '掉话次数(反向无信号导致掉话)', 'F2607', 'L00605', null, 1, 1, 1, 1);
-- the type of the counters (a filter on a counter compares numbers when it starts with 'dec')
update plat_pm_counter_def set data_type = 'decimal' where data_type is null;
-- the index of each counter's field (PlatPmCounterDef.GetAll, CounterData.GetCounter): the number of its field name Fnnnn
update plat_pm_counter_def set field_ind = cast(substr(field_name, 2) as integer);
-- the switch parameters the switch reports check (named in the code; the health range and advice are the user's:
-- health_min, health_max, advice_value of plat_para_attrdef)
insert into plat_para_attrdef (para_id, vendor_id, version_id, table_name, field_name, lc_name, level_id, service_type, is_used, is_valid) values
    ('MP0260401600013', 2, 6, 'para_sector_1x_c_tortavia_v6', 'load_handover_allowed', '小区负荷切换允许', 'L00604', 0, 1, 1),
    ('MP0260401600028', 2, 6, 'para_sector_1x_c_tortavia_v6', 'load_threshold', '负荷门限', 'L00604', 0, 1, 1),
    ('MP0260401400012', 2, 6, 'para_sector_1x_c_tortavia_v6', 'interfere_handover_allowed', '干扰切换允许', 'L00604', 0, 1, 1),
    ('MP0260401400001', 2, 6, 'para_sector_1x_c_tortavia_v6', 'handover_thresh_ec_i', '切换门限(dB)', 'L00604', 0, 1, 1),
    ('MP0260401400003', 2, 6, 'para_sector_1x_c_tortavia_v6', 'handover_thresh_rsscell', '切换门限(dBm)', 'L00604', 0, 1, 1),
    ('MP0260401400007', 2, 6, 'para_sector_1x_c_tortavia_v6', 'rx_qual_thr_ul', '上行/下行差质量判决门限', 'L00604', 0, 1, 1),
    ('MP0260401400015', 2, 6, 'para_sector_1x_c_tortavia_v6', 'rltv_rx_lev_thr', '上行相对满足的接收电平门限', 'L00604', 0, 1, 1),
    ('MP0260401400017', 2, 6, 'para_sector_1x_c_tortavia_v6', 'rltv_rx_qual_thr', 'ranking的平均次数', 'L00604', 0, 1, 1),
    ('MP0260401400013', 2, 6, 'para_sector_1x_c_tortavia_v6', 'interfere_thr', '干扰门限', 'L00604', 0, 1, 1),
    ('MP0260401400011', 2, 6, 'para_sector_1x_c_tortavia_v6', 'handover_ilim', '再次切换抑制', 'L00604', 0, 1, 1),
    ('MP0260401400005', 2, 6, 'para_sector_1x_c_tortavia_v6', 'rss_pr', '切换候选小区差值指示', 'L00604', 0, 1, 1),
    ('MP0160500500009', 1, 6, 'para_carr_1x_c_hw_v6', 'p_con_interval', '有效的连接指示间隔', 'L00605', 0, 1, 1),
    ('MP0160500500010', 1, 6, 'para_carr_1x_c_hw_v6', 'p_con_ind', '连接的指示预算值', 'L00605', 0, 1, 1),
    ('MP0160500500011', 1, 6, 'para_carr_1x_c_hw_v6', 'rx_qual_thr_ul', 'TCH上行质量', 'L00605', 0, 1, 1),
    ('MP0160500500005', 1, 6, 'para_carr_1x_c_hw_v6', 'ms_txpwr_min_cell_cdma', '小区允许的发射功率门限(下)', 'L00605', 0, 1, 1),
    ('MP0160500500004', 1, 6, 'para_carr_1x_c_hw_v6', 'ms_txpwr_max_cell_cdma2000', '小区允许的发射功率门限(上)', 'L00605', 0, 1, 1),
    ('MP0160500500007', 1, 6, 'para_carr_1x_c_hw_v6', 'lower_rxlevtch', 'TCH下行接收电平门限上限', 'L00605', 0, 1, 1),
    ('MP0160500500006', 1, 6, 'para_carr_1x_c_hw_v6', 'rxlev_thresh', 'TCH下行接收电平门限下限', 'L00605', 0, 1, 1);

-- Work orders (WfCfgService.GetServiceParam, NewErrorParam): the interface services the code answers by id (13 the
-- error result, 601 a new complaint order, 602 a dispatched order finished, 603 the result of a suspension request,
-- 604 complaints with blind spots); the fields of 601 (input 1: field_name as sent, db_field_name its column of
-- wf_zjzd_orig_compliant_order, data_type 1 text, 2 number, 4 date and time; output 2) and of the error result
insert into wf_cfg_service (service_id, service_version, service_name, service_desc, param_tag_in, param_tag_out, db_tbl_name) values
    (13, '1.0', 'ERROR_RESULT', '错误信息', null, 'ERROR_INFO', null),
    (601, '1.0', 'NEW_COMPLAINT_ORDER', '新增投诉工单', 'COMPLAINT_ORDER', 'COMPLAINT_RESULT', 'wf_zjzd_orig_compliant_order'),
    (602, '1.0', 'DIPATCH_ORDER_FINISH', '派发工单处理完成', 'DIPATCH_ORDER', 'DIPATCH_RESULT', 'wf_zjzd_dipatch_order'),
    (603, '1.0', 'SUSPEND_APPROVE_RESULT', '投诉工单挂起审批结果', 'SUSPEND_APPROVE', 'SUSPEND_RESULT', 'wf_zjzd_orig_compliant_order'),
    (604, '1.0', 'BLIND_COMPLAINT_DATA', '盲区投诉数据', 'COMPLAINT_DATA', 'COMPLAINT_DATA_RESULT', 'ts_info');
insert into wf_cfg_serv_param_field (param_type, service_id, field_name, lc_name, db_field_name, data_type, is_mandatory, order_no) values
    (1, 601, 'src_main_sn', '投诉工单号', 'src_main_sn', 1, 1, 1),
    (1, 601, 'belonged_city', '所属地市', 'belonged_city', 1, 1, 2),
    (1, 601, 'first_recept_time', '首次受理时间', 'first_recept_time', 4, 1, 3),
    (1, 601, 'reponse_duration', '处理时限(小时)', 'reponse_duration', 2, 1, 4),
    (1, 601, 'urgent_flag', '紧急程度', 'urgent_flag', 1, 0, 5),
    (1, 601, 'service_option', '服务分类', 'service_option', 2, 0, 6),
    (1, 601, 'complaint_category', '投诉类型', 'complaint_category', 2, 0, 7),
    (1, 601, 'complaint_desc', '投诉内容', 'complaint_desc', 1, 0, 8),
    (2, 601, 'return_code', '返回码', null, 2, 1, 1),
    (2, 601, 'src_main_sn', '投诉工单号', null, 1, 1, 2),
    (2, 601, 'rnop_main_sn', '网优平台工单号', null, 1, 1, 3),
    (2, 601, 'belonged_city', '所属地市', null, 1, 1, 4),
    (2, 601, 'is_repeat_recept', '是否重复受理', null, 1, 1, 5),
    (2, 601, 'first_recept_time', '首次受理时间', null, 4, 1, 6),
    (2, 601, 'message', '信息', null, 1, 0, 7),
    (2, 13, 'error_code', '错误码', null, 2, 1, 1),
    (2, 13, 'error_sub_code', '错误子码', null, 2, 1, 2),
    (2, 13, 'error_message', '错误信息', null, 1, 1, 3);

-- Work-order files (SCWorkFileMgrData): the folder holding the files (relative to the current directory) and the file types
insert into cfg_app_config (app_key, app_value, remark) values
    ('ScWorkFIleFtpRoot', 'data/scwork', '工单文件的存放目录'),
    ('WFSCWorkFileTypes', '优化方案,测试报告,其它', '工单文件类型');
