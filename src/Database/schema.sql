-- Tables the jobs read and write, in their plainest working form.
-- Datetimes are text 'yyyy-MM-dd HH:mm:ss'; counters are REAL.

-- 网元簇 (NeClusetMgr)
create table mod_necluste_info (
    cluste_id integer primary key,
    province_id integer,
    province_name text,
    city_id integer,
    city_name text,
    district_id integer,
    district_name text,
    time_stamp datetime,
    cluste_name text,
    alias_name text,
    cluste_type text,
    area_type1 text,
    area_type2 text,
    area_type3 text,
    area_desc text,
    bts_num integer,
    sector_num integer,
    responsible text,
    remark text
);

create table mod_necluste_relation (
    cluste_id integer,
    sector_oid text,
    sector_lcname text,
    bts_oid text,
    bts_lcname text,
    time_stamp datetime
);

-- 告警 (AlarmInfo, AlarmCheck): current and history alarms, same columns
create table alm_info (
    oid text,
    obj_cnname text,
    objlevel text,
    vendor text,
    city_id integer,
    alarm_code text,
    alarm_text text,
    type integer,
    category integer,
    severity integer,
    orig_severity text,
    occur_time datetime,
    clear_time datetime,
    s_hour integer,
    is_cleared integer,
    is_acked integer,
    isassign integer
);

create table alm_info_history (
    oid text,
    obj_cnname text,
    objlevel text,
    vendor text,
    city_id integer,
    alarm_code text,
    alarm_text text,
    type integer,
    category integer,
    severity integer,
    orig_severity text,
    occur_time datetime,
    clear_time datetime,
    s_hour integer,
    is_cleared integer,
    is_acked integer,
    isassign integer
);

-- 模块通用配置 (ModCommCfgData) and the platform dictionary (PlatDict)
create table mod_common_cfgdata (
    mod_name text,
    item_text text,
    item_value text,
    is_valid integer,
    s_comment text,
    order_id integer
);

create table plat_dict (
    type_id integer,
    dict_id integer,
    dict_val text,
    order_id text,
    remark text
);

-- NE base data (CSector/CBts/CCarr/CBsc/CMsc/COmc, SectorData/BtsData/CarrData/BscData/MscData, ObjFilter, DataTrans):
-- necur_<ne>_c is the current network, ne_<ne>_c the history by day (time_stamp = the day, read for a date);
-- cfg_* are the cities, districts, vendors of the network (the user's data, like the cells).

create table necur_sector_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    province_id integer,
    city_id integer,
    district_id integer,
    related_omc text,
    related_msc text,
    related_mgw text,
    related_bsc text,
    related_bts text,
    related_repeater text,
    vendor_id integer,
    version_id integer,
    sys_type integer,
    omc_siteid text,
    omc_sectorid integer,
    omc_cellid integer,
    sector_no integer,
    serial_no integer,
    sector_type text,
    lac text,
    pn integer,
    ci_1x text,
    ci_do text,
    geo_area text,
    geo_area_id integer,
    bts_lc_name text,
    longitude real,
    latitude real,
    ant_high real,
    ant_total_high real,
    hill_floor_high real,
    ant_azimuth integer,
    ant_machangle real,
    ant_electangle real,
    ant_diversity text,
    ant_direct_type text,
    feeder_share_mode text,
    repeater_num integer,
    extended_cov_type integer,
    is_indoor integer,
    is_rru_sec integer,
    is_mulrru_onepn_sec integer,
    is_div_power_sec integer,
    is_do integer,
    indoor_num integer,
    sector_num integer,
    carr_do_num integer,
    channel_do_num integer,
    channel_plate_do_num integer,
    channel_plate_do_type text,
    site_do_model text,
    site_1x_model text,
    channel_1x_num integer,
    channel_plate_1x_num integer,
    channel_plate_1x_type text,
    bts_model text,
    last_update_time datetime,
    address text,
    siteroom_floor text,
    siteroom text,
    building_type text,
    scene_desc text,
    scene_type1 integer,
    scene_type2 integer,
    scene_type3 integer,
    env_desc text
);

create table ne_sector_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    province_id integer,
    city_id integer,
    district_id integer,
    related_omc text,
    related_msc text,
    related_mgw text,
    related_bsc text,
    related_bts text,
    related_repeater text,
    vendor_id integer,
    version_id integer,
    sys_type integer,
    omc_siteid text,
    omc_sectorid integer,
    omc_cellid integer,
    sector_no integer,
    serial_no integer,
    sector_type text,
    lac text,
    pn integer,
    ci_1x text,
    ci_do text,
    geo_area text,
    geo_area_id integer,
    bts_lc_name text,
    longitude real,
    latitude real,
    ant_high real,
    ant_total_high real,
    hill_floor_high real,
    ant_azimuth integer,
    ant_machangle real,
    ant_electangle real,
    ant_diversity text,
    ant_direct_type text,
    feeder_share_mode text,
    repeater_num integer,
    extended_cov_type integer,
    is_indoor integer,
    is_rru_sec integer,
    is_mulrru_onepn_sec integer,
    is_div_power_sec integer,
    is_do integer,
    indoor_num integer,
    sector_num integer,
    carr_do_num integer,
    channel_do_num integer,
    channel_plate_do_num integer,
    channel_plate_do_type text,
    site_do_model text,
    site_1x_model text,
    channel_1x_num integer,
    channel_plate_1x_num integer,
    channel_plate_1x_type text,
    bts_model text,
    last_update_time datetime,
    address text,
    siteroom_floor text,
    siteroom text,
    building_type text,
    scene_desc text,
    scene_type1 integer,
    scene_type2 integer,
    scene_type3 integer,
    env_desc text
);

create table necur_bts_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    alias_name text,
    py_name text,
    ext_oid text,
    insert_time datetime,
    province_id integer,
    city_id integer,
    district_id integer,
    related_omc text,
    related_msc text,
    related_mgw text,
    related_bsc text,
    vendor_id integer,
    version_id integer,
    sys_type integer,
    lac text,
    sid text,
    nid text,
    reg_zone text,
    site_code text,
    site_type integer,
    site_level integer,
    sector_num integer,
    serial_no integer,
    omc_siteid integer,
    omc_cellid integer,
    project_state integer,
    work_state integer,
    work_state_time datetime,
    birth_date datetime,
    is_indoor integer,
    is_cascade integer,
    repeater_num integer,
    carr_1x_num integer,
    carr_do_num integer,
    scene_type1 integer,
    scene_type2 integer,
    scene_type3 integer,
    geo_area text,
    related_period text,
    longitude real,
    latitude real,
    building_type text,
    cov_area_desc text,
    env_id integer,
    deviser text,
    maintain_person text,
    maintain_tel text,
    maintain_vendor text,
    market_area text,
    pole_type text,
    r_capacity_d text,
    share_room_info text,
    site_power text,
    tank_type text,
    trans_equip text,
    trans_mode text,
    verge_type integer,
    remark text,
    reserved1 text,
    reserved2 text,
    reserved3 text,
    reserved4 text,
    reserved5 text
);

create table ne_bts_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    alias_name text,
    py_name text,
    ext_oid text,
    insert_time datetime,
    province_id integer,
    city_id integer,
    district_id integer,
    related_omc text,
    related_msc text,
    related_mgw text,
    related_bsc text,
    vendor_id integer,
    version_id integer,
    sys_type integer,
    lac text,
    sid text,
    nid text,
    reg_zone text,
    site_code text,
    site_type integer,
    site_level integer,
    sector_num integer,
    serial_no integer,
    omc_siteid integer,
    omc_cellid integer,
    project_state integer,
    work_state integer,
    work_state_time datetime,
    birth_date datetime,
    is_indoor integer,
    is_cascade integer,
    repeater_num integer,
    carr_1x_num integer,
    carr_do_num integer,
    scene_type1 integer,
    scene_type2 integer,
    scene_type3 integer,
    geo_area text,
    related_period text,
    longitude real,
    latitude real,
    building_type text,
    cov_area_desc text,
    env_id integer,
    deviser text,
    maintain_person text,
    maintain_tel text,
    maintain_vendor text,
    market_area text,
    pole_type text,
    r_capacity_d text,
    share_room_info text,
    site_power text,
    tank_type text,
    trans_equip text,
    trans_mode text,
    verge_type integer,
    remark text,
    reserved1 text,
    reserved2 text,
    reserved3 text,
    reserved4 text,
    reserved5 text
);

create table necur_bsc_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    city_id integer,
    related_msc text,
    related_omc text,
    vendor_id integer,
    version_id integer,
    longitude real,
    latitude real
);

create table ne_bsc_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    city_id integer,
    related_msc text,
    related_omc text,
    vendor_id integer,
    version_id integer,
    longitude real,
    latitude real
);

create table necur_msc_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    equip_name text,
    vendor_id integer,
    city_list text,
    postion text,
    remark text,
    serial_no integer
);

create table ne_msc_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    equip_name text,
    vendor_id integer,
    city_list text,
    postion text,
    remark text,
    serial_no integer
);

create table necur_carr_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    city_id integer,
    district_id integer,
    related_omc text,
    related_msc text,
    related_mgw text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_cell text,
    carr_id integer,
    carr_freq integer,
    sys_type integer
);

create table necur_omc_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    vendor_id integer,
    version text,
    city_list text,
    ip_address text,
    remark text
);

create table necur_hp_wlan (
    oid text,
    ext_oid text,
    time_stamp datetime,
    insert_time datetime,
    serial_no integer,
    province_id integer,
    city_id integer,
    lc_name text,
    localnet_id text,
    hp_address text,
    hp_lon real,
    hp_lat real,
    hp_ap_count integer,
    hp_ac_count integer,
    scene_type text,
    cover_related_sector text,
    cover_related_sector1 text,
    cover_related_sector2 text,
    cover_related_sector3 text,
    cover_related_sector4 text,
    cover_related_sector5 text
);

create table necur_ap_wlan (
    oid text,
    ext_oid text,
    time_stamp datetime,
    insert_time datetime,
    serial_no integer,
    province_id integer,
    city_id integer,
    lc_name text,
    localnet_id text,
    ssid text,
    related_hp text,
    ap_manufactory text,
    ap_type text,
    ap_sn text,
    ap_fit integer,
    ap_mesh integer,
    ap_physical_hardware_rer text,
    ap_software_rer text,
    nas_port_id text,
    bras_ip text,
    ap_ac_id text,
    ap_fgtype integer,
    address text,
    ap_ipaddr text,
    ap_physical_addr text,
    scene_type text
);

create table cfg_province (
    province_id integer,
    province_name text
);

create table cfg_city (
    city_id integer,
    city_name text,
    province_id integer,
    order_id integer,
    lon_left_top real,
    lat_left_top real,
    lon_right_bottom real,
    lat_right_bottom real,
    ab_name text
);

create table cfg_district (
    district_id integer,
    district_name text,
    city_id integer
);

create table cfg_vendor (
    vendor_id integer,
    lc_name text
);

create table cfg_city_vendor (
    city_id integer,
    vendor_id integer,
    version_id integer
);

create table cfg_app_config (
    app_key text,
    app_value text,
    remark text
);

-- Performance counters (DataQuery/PmQuery, KPIBase and the 新掉话分析 modules):
-- plat_pm_counter_def names each counter's table (without granularity suffix) and field;
-- plat_vendor_table maps vendor, version, level and service type to the hourly perf table;
-- cdl_cfg_alysdata holds the analysis configuration groups (content = display name, alias = counter id);
-- perf_<level>_1x_c_hw_v6_3 are hourly, _bh_3 each object's busy hour; perf_net_1x_c_bh_3 (city_id 0 = whole
-- network) and perf_msc_1x_c_bh_3 give the network, city and MSC busy hours (s_hour of each day).
create table plat_pm_counter_def (
    counter_id text,
    vendor_id integer,
    version_id integer,
    vgroup_id integer,
    table_name text,
    en_name text,
    lc_name text,
    equip_name text,
    field_ind integer,
    data_type text,
    level_id text,
    unit_id integer,
    promote_info text,
    batch_id integer,
    is_used integer,
    is_valid integer,
    formula text,
    file_colind integer,
    counter_type integer,
    common_counter_id text,
    v_comment text,
    s_comment text,
    field_name text,
    service_type integer,
    stat_mode integer,
    formula_comment text
);

create table plat_vendor_table (
    vendor_id integer,
    version_id integer,
    level_id text,
    para_table text,
    perf_table text,
    cdl_table text,
    cdl_table_relation text,
    service_type integer
);

create table cdl_cfg_alysdata (
    module_name text,
    vendor_id integer,
    version_id integer,
    content text,
    alias text,
    remark text
);

create table plat_obj_level (
    level_id text,
    level_name text
);

create table perf_sector_1x_c_hw_v6_3 (
    oid text,
    lc_name text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0003 real,
    F0011 real,
    F0012 real,
    F0016 real,
    F0020 real,
    F0021 real,
    F0108 real,
    F0109 real
);

create table perf_sector_1x_c_hw_v6_bh_3 (
    oid text,
    lc_name text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0003 real,
    F0011 real,
    F0012 real,
    F0016 real,
    F0020 real,
    F0021 real,
    F0108 real,
    F0109 real
);

create table perf_carr_1x_c_hw_v6_3 (
    oid text,
    carr_id integer,
    related_sector text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0003 real,
    F0004 real,
    F0010 real,
    F0011 real,
    F0012 real,
    F0013 real,
    sector_id integer
);

create table perf_carr_1x_c_hw_v6_bh_3 (
    oid text,
    carr_id integer,
    related_sector text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0003 real,
    F0004 real,
    F0010 real,
    F0011 real,
    F0012 real,
    F0013 real
);

create table perf_net_1x_c_bh_3 (
    city_id integer,
    start_time datetime,
    s_hour integer
);

create table perf_msc_1x_c_bh_3 (
    oid text,
    start_time datetime,
    s_hour integer
);

-- Special congestion (AdjAlarmCheck, CongestionModule, PCFSpeedHigh, ResourceAlys):
-- AdjAlarmCheck reads the sites of necur_bts_c (longitude, latitude), necur_sector_c and alm_info_history above.
-- CongestionModule and ResourceAlys read carrier counters summed by related_sector (PmQuery): the counters are
-- named in plat_pm_counter_def, grouped in cdl_cfg_alysdata 'CongestionAnalysis' (content = name the code reads,
-- alias = counter id) and in mod_common_cfgdata 'ResourceAlys_COUNTER_<vendor_id>_<version_id>'; the traffic
-- balance compares the sectors of one site (ne_sector_c). Tables: Huawei v6 perf_carr_1x_c_hw_v6_3 (above) and
-- perf_carr_1x_c_hw_v6_part2_3, TORTAVIA v3 perf_carr_1x_c_tortavia_v3_3, Alcatel-Lucent perf_carr_1x_c_atl_v32_3.
-- PCFSpeedHigh: Huawei reads the BSC counter MC0162870529724 of perf_bsc_1x_c_hw_v6_3, TORTAVIA the PCF record
-- counter ML0260000801032 (cdl_cfg_counter_def) of its city's table cdl_pcf_tortavia_v3_<city_id>, one table a
-- city, created with the city's records:
--   create table cdl_pcf_tortavia_v3_1 (oid text, related_bsc text, report_time datetime, fwd_data_volume real);
-- both divide by the sectors of the BSC in ne_sector_c.
create table cdl_cfg_counter_def (
    cdl_id text,
    vendor_id integer,
    version_id integer,
    service_type integer,
    table_name text,
    field_name text,
    field_ind integer,
    orig_name text,
    en_name text,
    lc_name text,
    vgroup_id integer,
    data_type text,
    is_used integer,
    is_valid integer,
    is_show integer,
    help_path text,
    batch_id integer,
    v_comment text,
    s_comment text,
    remark text
);

create table perf_carr_1x_c_hw_v6_part2_3 (
    oid text,
    carr_id integer,
    related_sector text,
    related_sector_lcname text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0011 real,
    F0012 real,
    F0013 real,
    F0014 real,
    F0021 real,
    F0022 real,
    F0023 real,
    F0024 real,
    F0025 real,
    F0026 real,
    sector_id integer
);

create table perf_carr_1x_c_tortavia_v3_3 (
    oid text,
    carr_id integer,
    related_sector text,
    related_sector_lcname text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0003 real,
    F0004 real,
    F0011 real,
    F0012 real,
    F0013 real,
    F0014 real,
    F0022 real,
    F0023 real,
    F0024 real,
    F0025 real
);

create table perf_carr_1x_c_atl_v32_3 (
    oid text,
    carr_id integer,
    related_sector text,
    related_sector_lcname text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real
);

create table perf_bsc_1x_c_hw_v6_3 (
    oid text,
    lc_name text,
    city_id integer,
    related_msc text,
    start_time datetime,
    s_hour integer,
    F0001 real
);

-- Threshold modules (HighRSSI, HighTransmitPower, HighSoftHandover, HighTraffic, HighCongestion, TrafficBalance;
-- 新掉话分析): HighTraffic, HighCongestion and TrafficBalance read perf_sector_1x_c_hw_v6_3 above (TrafficBalance
-- compares each cell with the cells of its site, necur_sector_c related_bts, at 8-11 and 20-22 of the data date).
-- The Huawei v6 sector counters that table lacks are in perf_sector_1x_c_hw_v6_part2_3 (hourly) and _bh_3 (each
-- cell's busy hour): F0001 主集平均RSSI(dBm), F0002 载频的平均发射功率(dBm), F0003 软切换比例(%), F0004 软切换话务量(Erl).
-- A module filters by the field name of its counters in every table its group reads: keep a group in one table.
create table perf_sector_1x_c_hw_v6_part2_3 (
    oid text,
    lc_name text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0003 real,
    F0004 real
);

create table perf_sector_1x_c_hw_v6_part2_bh_3 (
    oid text,
    lc_name text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0003 real,
    F0004 real
);

-- CDL (call-detail) records: cdl_cfg_counter_def (above) names each vendor's raw table with a [cityId] placeholder
-- (plat_vendor_table.cdl_table, level L00604); cdl_cfg_table_citymapping lists the cities that have records and the
-- city id their table is named by. The raw tables are the user's data, one per city and vendor, created with the
-- city's records, e.g. Huawei v6 of city 1 (Alcatel-Lucent v32: cdl_raw_1x_1_atl32, same columns):
--   create table cdl_raw_1x_1_hwv6 (call_start_time datetime, time_stamp datetime, s_hour integer, s_5min integer,
--     city_id integer, omc_oid text, init_bsc_oid text, init_site_oid text, init_sector_oid text, last_sector_oid text,
--     init_carr_freq integer, last_carr_freq integer, service_type integer, call_type integer, call_len real,
--     cfc integer, generate_type integer, cur_subscriber_number text, calling_number text, called_number text,
--     init_carr_oid text);
create table cdl_cfg_table_citymapping (
    city_id integer,
    mapping_city_id integer
);

-- Who may see subscriber numbers in CDL results (SubscriberIdProtection): one row per user (the operating-system
-- user for the console); a passcode is asked for on the console, usage_count counts the granted queries.
create table mod_cdl_idprotection (
    user_id text,
    enabled integer,
    passcode text,
    expire_date datetime,
    allowed_usages integer,
    usage_count integer
);

-- CFC value sorts (CfcParaBLL): the sorts of a vendor's CFC values, and the values (with qualifiers) in each sort
create table cdl_cfc_value_sorts (
    vendor_id integer,
    service_type integer,
    sort_id integer,
    en_name text,
    lc_name text,
    is_custom integer,
    user_name text,
    created_time datetime
);

create table cdl_cfc_value_to_sort (
    vendor_id integer,
    cfc integer,
    cfcq integer,
    sort_id integer
);

-- CDL user analysis (CdlCommonAlys): the raw tables above (cdl_raw_1x_<city>_hwv6, cdl_raw_1x_<city>_atl32) also have
-- the common fields of the calling and called numbers' home province and city and of the handset model, and a record
-- sequence number (查询用户近期话单 returns the records after the greatest one seen; declare it number: it is read as a
-- decimal); call_len is in milliseconds (用户分析 sums it to hours):
--   calling_number_province text, calling_number_city text, called_number_province text, called_number_city text,
--   mobile_manufacture text, cdl_seq number
-- 大客户组分析 of VIP records reads the VIP records table that mod_common_cfgdata 'VIPUser' names (seed.sql), one per
-- vendor, the user's data like the raw tables: the VIP columns, then any raw-table columns the query selects, e.g.
--   create table cdl_raw_1x_vip_hwv6 (vip_imsi text, vip_mdn text, vip_gen_type integer, vip_call_type integer,
--     vip_another_number text, vip_name text, vip_added_date datetime, call_start_time datetime, s_hour integer,
--     city_id integer, init_sector_oid text, call_type integer, call_len real, cfc integer,
--     cur_subscriber_number text, calling_number text, called_number text);

-- CFC (call-failure cause) definitions of each vendor (CfcDef, CFC, Criterion: is_normal 1 = a normal release),
-- the CFC qualifiers (CFCQ) and the MIN/MSISDN number blocks (CMin, Criterion.MINQuery)
create table cdl_cfg_cfc_values (
    vendor_id integer,
    cfc_value integer,
    cfc_value_hex text,
    en_meaning text,
    lc_meaning text,
    remark text,
    additional_info text,
    cfc_type text,
    is_normal integer,
    service_type integer
);

create table cdl_cfg_cfc_qualifiers (
    vendor_id integer,
    qualifier_value integer,
    en_qualifier text,
    lc_qualifier text,
    additional_info text,
    possible_sec_qualifier text,
    cfc_value_list text,
    remark text
);

create table cdl_cfg_assign_msisdn (
    min_start integer,
    min_end integer,
    msisdn_start integer,
    msisdn_end integer,
    ndc integer,
    city_name text,
    prov_name text
);

-- Coverage analyses read the CDL raw tables through the fields of seed.sql's coverage section; besides the columns above
-- the raw tables have: Huawei v6 (weak coverage) last_rf_conn1_str .. last_rf_conn3_str, fwd_fer0 .. fwd_fer9,
-- last_rf_higa1_count .. last_rf_higa3_count, rev_errframe, rev_totframe (real); Alcatel-Lucent v32 last_rf_pilot_strength
-- (real); both (whole-network coverage) init_sector_lcname text, init_lon, init_lat, init_ecio, init_pilot_oneway_delay
-- (real). TORTAVIA v6, e.g. city 2:
--   create table cdl_raw_1x_2_tortaviav6 (call_start_time datetime, s_hour integer, init_sector_oid text,
--     increase_fpc_cnt real, ftch_average_power real, ftch_max_power real, last_fch_errors_detected real,
--     last_fch_pwr_meas_frames real, last_act_str0 real, ... last_act_str5 real, first_act_str0 real, ... first_act_str5 real);
-- 全网覆盖分析 (AlysSpecialCell.QryAlysAllData) judges the records by evaluation templates: each item an expression of
-- %ec_io% (dB) and %t_space% (metres) and, for the over/weak coverage items, the share of such records a cell needs
-- (%percent%, 0..1); the template ids are given in the order weak coverage, over coverage, Ec/Io statistics.
create table mod_evaluation_item (
    temp_id text,
    is_user integer,
    item_id integer,
    item_remark text,
    item_expression text,
    item_threshold_expression text
);

-- Parameter checks (SearchWinCheck / ISearchWinQuery, TAddCheck, HardParaCheckModule): plat_para_attrdef names each
-- parameter's table and field (para_id); plat_vendor_table.para_table is the table of a vendor's level (L00604
-- sector, L00605 carrier, L00607 neighbour carrier). The vendor parameter tables hold one row per object and day
-- (time_stamp, the day's date): Huawei v6 para_sector_1x_c_hw_v6 / para_carr_1x_c_hw_v6, TORTAVIA v6
-- para_sector_1x_c_tortavia_v6 / para_carr_1x_c_tortavia_v6 / para_adjcarr_1x_c_tortavia_v3, Alcatel-Lucent v32
-- para_sector_1x_c_atl_v32. The search-window analysis and ForwardInterfereCheck also read call records (CDL, above),
-- fields named in cdl_cfg_counter_def (seed.sql): the search window reads 22 more columns of the Huawei v6 table,
-- first_/last_psmm_pn_onewaydelay0..5 real and first_/last_psmm_pn_pilotset1..5 integer, and of the Alcatel-Lucent
-- v32 table, access_/last_rf_chips0..5 real and access_/last_rf_ho1..5 integer; TORTAVIA v6 records are in:
--   create table cdl_raw_1x_1_tortaviav6 (call_start_time datetime, s_hour integer, init_sector_oid text,
--     last_sector_oid text, last_carr_freq integer, tfirst_psmmrec_wrefonewaydelay real,
--     tfirst_psmmrec_awact_phase0..5 real, tlast_psmmrec_wrefonewaydelay real, tlast_psmmrec_awact_phase0..5 real,
--     dwcaus integer, dwincreasefpccnt real, ucftchaveragepower real, ucftchmaxpower real, ucftchminpower real,
--     ucfch_errors_detected real, wfch_pwr_meas_frames real, aucact_str0..5 real);
create table plat_para_attrdef (
    para_id text,
    vendor_id integer,
    version_id integer,
    vgroup_id integer,
    table_name text,
    field_ind integer,
    field_name text,
    service_type integer,
    en_name text,
    lc_name text,
    equip_name text,
    data_type text,
    level_id text,
    unit_id integer,
    health_min text,
    health_max text,
    advice_value text,
    default_value text,
    step_value text,
    promote_info text,
    batch_id integer,
    is_used integer,
    is_valid integer,
    v_comment text
);

create table para_sector_1x_c_hw_v6 (
    oid text,
    time_stamp datetime,
    serial_no integer,
    lc_name text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    vendor_id integer,
    version_id integer,
    t_add real,
    handoffmode text,
    F0001 integer,
    F0002 integer,
    F0003 integer,
    F0004 integer,
    sctschm_prat integer,
    lac text,
    pn integer
);

create table para_carr_1x_c_hw_v6 (
    oid text,
    time_stamp datetime,
    serial_no integer,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    carr_id integer,
    carr_freq integer,
    srch_win_a text,
    srch_win_n text,
    hhobplt_sw text,
    taddhhobplt real,
    thhobpltabsthrs real,
    thhobpltrelthrs real,
    first_list integer,
    incriticalcell integer,
    F0001 integer,
    F0002 text,
    F0003 text,
    F0004 integer,
    F0005 integer,
    F0007 text,
    spm_maxtsprdidx integer,
    reg_zone text
);

create table para_sector_1x_c_tortavia_v6 (
    oid text,
    time_stamp datetime,
    lc_name text,
    city_id integer,
    district_id integer,
    related_bsc text,
    related_bts text,
    vendor_id integer,
    version_id integer,
    pn integer,
    pn_inc integer,
    srch_win_a integer,
    srch_win_n integer,
    t_add real,
    t_comp_hard_voice integer,
    t_comp_hard_data integer,
    pagech_prat integer,
    max_slot_cycle_index integer,
    ecamrepmaxnum integer,
    lac text,
    reg_zone text
);

create table para_carr_1x_c_tortavia_v6 (
    oid text,
    time_stamp datetime,
    city_id integer,
    related_sector text,
    isbeacon integer,
    incriticalcell integer,
    cell_pwr real
);

create table para_sector_1x_c_atl_v32 (
    oid text,
    time_stamp datetime,
    city_id integer,
    related_bsc text,
    pn integer,
    srch_win_a integer,
    srch_win_n integer
);

-- CFC analyses (CfcQry, CfcAbnormalMon, ICFCCustomQuery): the raw CDL tables above also have the CFC qualifier columns
-- cfc_1_qualifier integer (every vendor) and cfc_2_qualifier integer (Alcatel-Lucent); Huawei v6's EV-DO records are the
-- user's table cdl_raw_do_<city>_hwv6 (seed.sql), e.g.
--   create table cdl_raw_do_1_hwv6 (call_start_time datetime, time_stamp datetime, s_hour integer, s_5min integer,
--     omc_oid text, init_bsc_oid text, init_site_oid text, init_sector_oid text, last_sector_oid text,
--     init_carr_freq integer, last_carr_freq integer, call_len real, cfc integer, cfc_1_qualifier integer, generate_type integer);

-- Neighbour (adjacency) checks (NeiCellOptim): the vendors' adjacency parameter tables, named by
-- plat_vendor_table.para_table for level L00607 (carrier neighbours; Huawei: same-frequency table, different-frequency
-- table) and L00611 (sector neighbours, the Alcatel-Lucent default), one row per neighbour relation and time_stamp
-- (the day of the configuration, 'yyyy-MM-dd 00:00:00'); the switch counts of the neighbour pairs are hourly in the
-- perf_table of the same rows, their fields in mod_common_cfgdata 'SwitchTimes_1X' (item_text = vendor id).
-- Cells, PNs and coordinates are read from ne_sector_c (by time_stamp) and necur_sector_c, SID/NID from necur_bts_c.
create table para_adjcarrsf_1x_c_hw_v6 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    sector_id integer,
    carr_id integer,
    carr_freq integer,
    pn integer,
    adj_no integer,
    is_extnbr integer,
    tgt_oid text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_sector_id integer,
    tgt_carr_id integer,
    tgt_carr_freq integer,
    tgt_pn integer,
    tgt_vendor_id integer,
    serial_no integer,
    insert_time datetime,
    ho_method integer
);

create table para_adjcarrdf_1x_c_hw_v6 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    sector_id integer,
    carr_id integer,
    carr_freq integer,
    pn integer,
    adj_no integer,
    is_extnbr integer,
    tgt_oid text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_sector_id integer,
    tgt_carr_id integer,
    tgt_carr_freq integer,
    tgt_pn integer,
    tgt_vendor_id integer,
    serial_no integer,
    insert_time datetime,
    ho_method integer
);

create table para_adjcarr_1x_c_tortavia_v3 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    sector_id integer,
    carr_id integer,
    carr_freq integer,
    pn integer,
    adj_no integer,
    is_extnbr integer,
    tgt_oid text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_sector_id integer,
    tgt_carr_id integer,
    tgt_carr_freq integer,
    tgt_pn integer,
    tgt_vendor_id integer,
    nghbr_config integer,
    serial_no integer,
    insert_time datetime,
    ho_method integer
);

create table para_adjsector_1x_c_tortavia_v3 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    lc_name text,
    related_msc text,
    related_bsc text,
    related_bts text,
    sector_id integer,
    pn integer,
    adj_no integer,
    is_extnbr integer,
    tgt_oid text,
    tgt_lc_name text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_sector_id integer,
    tgt_pn integer,
    tgt_vendor_id integer
);

-- Alcatel-Lucent (sector neighbours, and carrier neighbours): the neighbour priority column is named by
-- mod_common_cfgdata 'ATLAdjCellPriorField'
create table para_adjsector_1x_c_atl_v32 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    lc_name text,
    related_msc text,
    related_bsc text,
    related_bts text,
    sector_id integer,
    pn integer,
    adj_no integer,
    adj_prior real,
    is_extnbr integer,
    tgt_oid text,
    tgt_lc_name text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_sector_id integer,
    tgt_pn integer,
    tgt_vendor_id integer
);

create table para_adjcarr_1x_c_atl_v32 (
    oid text,
    time_stamp datetime,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    sector_id integer,
    carr_id integer,
    carr_freq integer,
    pn integer,
    adj_no integer,
    adj_prior real,
    is_extnbr integer,
    tgt_oid text,
    tgt_city_id integer,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_sector_id integer,
    tgt_carr_id integer,
    tgt_carr_freq integer,
    tgt_pn integer,
    tgt_vendor_id integer,
    serial_no integer,
    insert_time datetime,
    ho_method integer
);

create table perf_adjcarr_1x_c_hw_v6_3 (
    oid text,
    related_sector text,
    carr_freq integer,
    related_bsc text,
    tgt_oid text,
    tgt_related_sector text,
    tgt_carr_freq integer,
    tgt_related_bsc text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real
);

create table perf_adjcarr_1x_c_tortavia_v3_3 (
    oid text,
    related_sector text,
    related_sector_lcname text,
    related_bsc text,
    tgt_oid text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_related_bsc text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real
);

create table perf_adjsector_1x_c_atl_v32_3 (
    oid text,
    related_bsc text,
    tgt_oid text,
    tgt_related_bsc text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real
);

-- Important neighbour relations (IImportantAdjRelations; the neighbour checks and the global optimisation read them):
-- oid/tgt_oid are carriers ('S1.1', level_id L00605) or sectors (L00604, Alcatel-Lucent); columns in the order
-- DAL_ImportantAdjRelations.Insert writes them; border_type 0 normal, 2 another city
create table mod_para_imp_adj (
    oid text,
    lc_name text,
    time_stamp datetime,
    province_id integer,
    city_id integer,
    district_id integer,
    vendor_id integer,
    related_msc text,
    related_mgw text,
    related_bsc text,
    related_bts text,
    related_sector text,
    related_sector_lcname text,
    sector_id integer,
    carr_id integer,
    carr_freq integer,
    pn integer,
    tgt_oid text,
    tgt_lcname text,
    tgt_district_id integer,
    tgt_related_msc text,
    tgt_related_mgw text,
    tgt_related_bsc text,
    tgt_related_bts text,
    tgt_related_sector text,
    tgt_related_sector_lcname text,
    tgt_sector_id integer,
    tgt_carr_id integer,
    tgt_carr_freq integer,
    tgt_pn integer,
    tgt_city_id integer,
    border_type integer,
    tgt_vendor_id integer,
    is_extnbr integer,
    level_id text,
    service_type integer,
    user_id text,
    remark text
);

-- Neighbour change analysis (IAdjChangeAlys): compares the rows of each vendor's carrier adjacency table (L00607, the
-- columns serial_no, insert_time and ho_method above) at two time stamps; mod_datachange_data (data_type 3, objlevel_id
-- L00607) names per vendor and version the key of a neighbour relation and the time column, mod_datachange_para the
-- parameters that can be compared (seed.sql)
create table mod_datachange_data (
    data_id integer,
    data_name text,
    data_type integer,
    vendor_id integer,
    version_id integer,
    objlevel_id text,
    table_name text,
    key_fieldlist text,
    time_fieldname text,
    is_valid integer,
    order_id integer
);

create table mod_datachange_para (
    data_id integer,
    para_name text,
    field_name text,
    is_valid integer,
    order_id integer
);

-- PN analysis (IPNAnalysis): mod_common_paraview names per vendor and version where a parameter is kept
-- (view_para_id 20: the pilot increment PILOT_INC; level_id L00602 a BSC parameter, L00604 a sector parameter,
-- L00605 a carrier parameter; seed.sql)
create table mod_common_paraview (
    view_para_id integer,
    vendor_id integer,
    version_id integer,
    level_id text,
    table_name text,
    column_name text,
    is_expression integer
);

-- Parameter query and checks (ParaQuery, ParaCheck): plat_para_attrdef names each parameter's table, field (field_ind
-- N is column FNNNN, field_name the same column; the Huawei v6 sector and carrier tables above have such columns too)
-- and level; plat_para_vgroup groups them (vgroup_id), plat_para_group is
-- a user's own grouping; plat_vendor_table.para_table is the table of a vendor's level (L00602 BSC, L00604 sector,
-- L00605 carrier). The vendor parameter tables hold one row per object and day (time_stamp, the day's date;
-- serial_no 0 the current row); mod_para_check lists the parameters to check with their healthy range
-- (health_value_scope: a~b, or values separated by commas) and advised value.
create table plat_para_vgroup (
    vgroup_id integer,
    vgroup_name text,
    parent_id integer,
    sys_group_id text,
    vendor_id integer,
    version_id integer,
    order_id integer,
    promote_info text,
    v_comment text,
    s_comment text
);

create table plat_para_group (
    group_id integer,
    group_name text,
    parent_id integer,
    vendor_id integer,
    version_id integer,
    level_id text,
    order_id integer,
    promote_info text,
    v_comment text,
    s_comment text
);

create table plat_para_formula_def (
    para_id text,
    vendor_id integer,
    version_id integer,
    lc_name text,
    equip_name text,
    level_id text,
    class text,
    formula text,
    formula_comment text,
    min_value text,
    max_value text,
    health_min text,
    health_max text,
    default_value text,
    unit text,
    remark text
);

create table plat_para_attrdef_fj (
    parent_name text,
    vendor_id integer,
    service_type integer
);

create table mod_para_check (
    para_id text,
    vendor_id integer,
    version_id integer,
    service_type integer,
    level_id text,
    para_lc_name text,
    para_en_name text,
    group_lcname text,
    group_enname text,
    health_value_scope text,
    advice_value text,
    default_value text,
    is_valid integer,
    rmeark text
);

create table mod_para_optimize (
    city_id integer,
    oid text,
    para_id text,
    para_value text,
    advice_value text,
    time_stamp datetime
);

create table para_bsc_1x_c_hw_v6 (
    oid text,
    time_stamp datetime,
    serial_no integer,
    lc_name text,
    city_id integer,
    related_msc text,
    vendor_id integer,
    version_id integer,
    F0001 integer,
    F0002 text
);

-- Parameter checks (ParaCheck) on Huawei v6: the external carriers each BSC defines (def_bsc_oid; oid, related_* are
-- the carrier's own, F0001.. its PN, LAC, MSCID, BSC IP, NID, SID and pseudo-pilot setting as defined there). The
-- pilot-beacon and external-parameter checks read the neighbours through NeiCellOptim (para_adjcarrsf_1x_c_hw_v6).
create table para_extcarr_c_hw_v6 (
    def_bsc_oid text,
    oid text,
    time_stamp datetime,
    serial_no integer,
    city_id integer,
    vendor_id integer,
    related_msc text,
    related_omc text,
    related_bsc text,
    related_bts text,
    related_sector text,
    carr_id integer,
    carr_freq integer,
    F0001 integer,
    F0002 integer,
    F0003 integer,
    F0004 text,
    F0005 integer,
    F0006 integer,
    F0007 text
);

-- Pilot pollution (PilotPollutionCalculator, module PilotPollution) and grid coverage (NetCoveringAnalysis) read call
-- records (CDL, above) through the fields of seed.sql's pilot pollution section. The Huawei v6 1X raw table also has
-- the grid of each record (grid_row, grid_col: 10 m squares counted from the city's left-top corner, cfg_city
-- lon_left_top / lat_left_top), the last sector's site and BSC and the last PSMM's five pilots: strength (0..63,
-- Ec/Io = -(63 - value) / 2 dB; 0 = none), active-set flag (1 = in the active set), cell id and sector id:
--   grid_row integer, grid_col integer, last_site_oid text, last_bsc_oid text, last_pilot_str1..5 integer,
--   last_pilot_inas1..5 integer, last_pilot_cellid1..5 integer, last_pilot_sectorid1..5 integer
-- Huawei v6's EV-DO table (cdl_raw_do_<city>_hwv6, above) has the grid and the last PSMM's five pilots: SINR
-- (-(63 - value) / 2 dB), pilot set (1 = a pilot of the active set), cell id and sector id:
--   grid_row integer, grid_col integer, last_do_pilot_str1..5 integer, last_do_pilotset1..5 integer,
--   last_do_cellid1..5 integer, last_do_sectorid1..5 integer
-- The 1X rule compares the pilots with the cell's T_ADD (plat_para_attrdef 'PoiltPollution_T_ADD' of seed.sql; one row
-- per sector and day, the day of the analysis' end date).

-- 全网覆盖分析 (NetCoveringAnalysis): the analysis items (cdl_field_name: a common field or a CDL counter id; '*cfc' =
-- records of an abnormal CFC), vendor 0 version 6 = every vendor
create table mod_net_covering (
    cdl_en_name text,
    cdl_field_name text,
    cdl_lc_name text,
    cdl_max_scope real,
    cdl_min_scope real,
    con_type integer,
    is_valid integer,
    remark text,
    vendor_id integer,
    version_id integer,
    operation_type text,
    order_id integer,
    service_type integer,
    filter_str text
);

-- VIP customers (VIPCustomer, VIPCustomerGroup): the customers, each in a group (belonged_gp_id), and the groups, a
-- tree by father_id (0 at the top); a group of city 0 is the province's (全省)
create table cdl_cfg_vip_info (
    imsi text,
    mdn text,
    name text,
    sex text,
    hlr_location text,
    pid text,
    remark text,
    added_date datetime,
    belonged_gp_id integer
);

create table cdl_cfg_vip_group (
    gp_id integer,
    gp_name text,
    father_id integer,
    city_id integer,
    creator text,
    describe text,
    remark text
);

-- VIP analysis (VipAnalysis.GetVipAnalysisTable) reads the VIP records table of the vendor (1 cdl_raw_1x_vip_hwv6,
-- 2 cdl_raw_1x_vip_ztev8, 4 cdl_raw_1x_vip_atl32), the user's data like the raw tables, with these columns
-- (call_type 0 = outgoing, is_drop 1 = a drop, traffic_erl the call's traffic):
--   create table cdl_raw_1x_vip_hwv6 (city_id integer, vip_imsi text, vip_mdn text, vip_name text, call_start_time datetime,
--     call_len real, calling_number text, called_number text, cfc integer, service_type integer, call_type integer,
--     init_sector_oid text, last_sector_oid text, init_ecio real, last_ecio real, is_drop integer, carr_rvs_rssi real,
--     traffic_erl real, lon real, lat real, init_lon real, init_lat real, last_lon real, last_lat real,
--     s_hour integer, time_stamp datetime);
-- the VIP records query (VIPCustomerQuery) reads the same tables with the VIP columns above (vip_call_type,
-- vip_another_number ...) and any raw-table columns its counters name.

-- LAC optimisation (CalcLacSize, CheckConsistentModule): cdl_cfg_alysdata LACSize_Perf, CheckLacSize and LacRegZone
-- (seed.sql) name each vendor's parameters (plat_para_attrdef) and its TCH traffic counter: Huawei v6 paging channel
-- rate mode (1 = 4800 bps) and LAC of the sector table, largest slot cycle index and registration zone of the carrier
-- table; TORTAVIA v6 all in the sector table. LacTrafficModule sums the traffic of the common hourly sector table
-- perf_sector_1x_c_3 by the LAC of ne_sector_c.

create table perf_sector_1x_c_3 (
    oid text,
    lc_name text,
    city_id integer,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0023 real,
    district_id integer,
    related_msc text,
    F0022 real,
    F0119 real,
    F0120 real,
    F0121 real
);

-- Border optimisation (QueryBaseData): the attribute views of cfg_obj_attr (one row a column of a view of an object
-- type: cell, para1X of a vendor and version, perf1X), the same table as the hot spots'
create table cfg_obj_attr (
    obj_type text,
    layer text,
    net_type text,
    view_name text,
    table_name text,
    date_field text,
    column_name text,
    caption text,
    order_id integer
);

-- 数据变化分析 (DataChangeAlys, DataAlysQuery): each data type names its table (table_name: daily snapshots by
-- time_stamp, such as ne_sector_c or a parameter table), the fields that make a row's key (key_fieldlist, oid first)
-- and the NE level of its oid (objlevel_id); data_type 2 is base data, 3 parameters of a vendor and version.
-- mod_datachange_para lists the fields (field_name) that may be compared, with their names (both tables above).

-- 数据完整性 (DataPerfectChk): data collected per BSC and level (is_succ 1 collected), hourly PM of the cells
create table plat_gap_pm_loginfo (
    bscoid text,
    bsc_name text,
    city_id integer,
    vendor_id integer,
    level_id text,
    start_time datetime,
    is_succ integer
);

create table plat_gap_para_bscloginfo (
    bscoid text,
    bsc_name text,
    city_id integer,
    vendor_id integer,
    level_id text,
    time_stamp datetime,
    is_succ integer
);

create table perf_cell_g_3 (
    oid text,
    related_bsc text,
    start_time datetime
);

-- 数据切片 (DataSlice, DataSliceQuery): projects, their slice times (dates or holidays, data types of plat_dict
-- type 18, cities), holidays (is_lunar 1: dates such as 正月初一), the data types sliced and the slice log
create table mod_dataslice_project (
    project_id integer,
    project_name text,
    parent_id integer
);

create table mod_dataslice_time (
    time_id integer,
    start_date text,
    end_date text,
    slice_time text,
    is_holiday integer,
    project_id integer,
    datatype_idlist text,
    city_list text,
    user_name text,
    time_stamp text,
    s_comment text
);

create table mod_dataslice_holiday (
    holiday_id integer,
    holiday_name text,
    start_date text,
    end_date text,
    is_lunar integer
);

create table mod_dataslice_data (
    datatype_id integer
);

create table mod_dataslice_loginfo (
    time_id integer,
    project_id integer,
    data_id integer,
    slice_time datetime,
    execute_time datetime
);

-- 网元树 (BaseData.GetNeSelectedObject, ObjectGroupSelect): the nodes of each group type and level; a node's
-- children are the rows whose parent_id is its id (top nodes -1). data_source_type 1: data_source is a SQL statement,
-- 2: the class name of an IGroupData (RNOP.UIDS.CDMA.Model.NeGroupData.*), 3: a comma-separated list of OIDs.
-- key_field and caption_field name the columns of a child's key and caption; filter_string holds conditions
-- separated by $$ (@CityId, @Vendor are replaced); a child's filter gets key_field='<parent key>' of its parent.
create table mod_custom_tree (
    id integer,
    parent_id integer,
    type_name text,
    level_id text,
    caption text,
    data_source_type integer,
    data_source text,
    key_field text,
    caption_field text,
    filter_string text,
    trans_instance text,
    order_field text,
    parent_key text
);

-- BSCs serving a city (BscGroupData takes a city's BSCs from here when it has any, else from necur_bsc_c)
create table cfg_gsa_city_relation (
    city_id integer,
    related_bsc text
);

-- 网元分组 (NodeGroupData, ProvinceGroupData): groups (group_mode 1 filter_exp on the NEs of level group_type 2 BSC,
-- 3 BTS, 4 sector; 2 the NEs inside the polygons of mod_negroup_areainfo, "lon,lat;lon,lat;..."; else the members
-- in mod_negroup_info)
create table mod_negroup_detail (
    group_id integer,
    parent_id integer,
    group_name text,
    group_type integer,
    group_mode integer,
    filter_exp text,
    city_id integer
);

create table mod_negroup_info (
    group_id integer,
    oid text,
    lc_name text,
    is_group integer,
    city_id integer
);

create table mod_negroup_areainfo (
    group_id integer,
    area_points text,
    city_id integer
);

-- Alarms, monitoring and KPI trends (AlarmInfo, AlarmGroupManager, WholeNetMonitor, ChangeTrend, PmChangeAlys, SickCase,
-- HotPoints, GpsOneQuery, AutoMonitor).
-- Alarms: alm_info and alm_info_history (above) say whether an alarm is cleared, acknowledged, dispatched
-- (is_cleared, is_acked, isassign: plat_dict types 5, 6, 7; WholeNetMonitor's alarm details).

-- Alarm-code groups (AlarmGroupManager): group_id 'A0' + vendor id + 4-digit number
create table alm_group_info (
    group_id text,
    vendor_id integer,
    alm_codes text,
    alm_codes_name text,
    group_name text,
    security_flag integer,
    description text,
    creator text,
    time_stamp datetime
);

-- Whole-network monitor: KPIs of the cities (perf table of plat_vendor_table level L00600) and of the districts
-- (oid = district id), fields named by the counters' field_name; TopN results of the counters of cfg_topn_counter
-- in the table its table_name names (gp 2 by day, 1 by hour; scope_type 2 within a city, 1 the cities of a province).
create table perf_city_1x_c_3 (
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0016 real,
    F0021 real
);

create table perf_district_1x_c_3 (
    oid integer,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0016 real,
    F0021 real
);

create table cfg_topn_counter (
    counter_id text,
    counter_name text,
    level_id text,
    topn_num integer,
    topn_type text,
    topn_range integer,
    topn_gp text,
    table_name text,
    is_valid integer,
    order_id integer
);

create table alys_sector_topn (
    counter_id text,
    oid text,
    lc_name text,
    counter_value real,
    province_id integer,
    city_id integer,
    time_stamp datetime,
    gp integer,
    scope_type integer
);

-- Trouble cases (SickCase): case_id from plat_gen_id; attachments on the FTP server of cfg_app_config SickFileFtpRoot
create table mod_sick_cases (
    case_id integer,
    time_stamp datetime,
    occured_time datetime,
    oid text,
    level_id text,
    related_bsc text,
    source_module text,
    case_type text,
    config_info text,
    para_info text,
    perf_info text,
    alarm_info text,
    measure text,
    work_id text,
    remark text,
    filenames text
);

create table plat_gen_id (
    id integer primary key autoincrement
);

-- Hot spots and WLAN (HotPoints): the DO sectors a hot spot covers, the hourly traffic (F0012 received, F0013 sent
-- bytes) of the hot spots and access points, the DO sectors' hourly counters; the attribute views of cfg_obj_attr
-- (one row a column of a view of an object type, e.g. hp, ap, hpPerf, apPerf)

create table perf_hp_c_wlan_3 (
    oid text,
    lc_name text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0012 real,
    F0013 real
);

create table perf_ap_c_wlan_3 (
    oid text,
    lc_name text,
    related_hp text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0012 real,
    F0013 real
);

create table perf_sector_do_c_3 (
    oid text,
    lc_name text,
    related_bts text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0081 real,
    F0094 real,
    F0096 real,
    F0103 real,
    F0136 real
);

-- gpsOne positioning records (GpsOneQuery; the tables and fields are in Config/GpsOneCfg.xml, copied to data/config)
create table gpsone_main_info (
    city_id integer,
    start_time datetime,
    s_hour integer,
    ms_id text,
    result text,
    pn_lookup_pass_num integer,
    pn_lookup_fail_num integer,
    sbs_found_matches integer,
    sbs_cell text
);

-- Auto monitoring (AutoMonitor): monitor types and their alarm levels, instances and their network elements,
-- shield tasks and their elements, SMS users and which alarms they receive, the monitor results, the SMS sent and
-- the results each SMS reports.
create table mod_mon_sevalm_type (
    mon_type_id integer,
    mon_type_name text,
    object_level_id text,
    alarm_generate_condition text,
    alarm_resume_condition text,
    alarm_resume_value_exp text,
    alarm_resume_sms_cont_exp text,
    user_name text,
    remark text,
    is_sms_merge integer,
    is_valid integer,
    time_stamp datetime,
    mon_category integer,
    mon_mod integer,
    stat_granularity integer,
    publish_flag integer
);

create table mod_mon_sevalm_level (
    mon_type_id integer,
    sevalm_level_id integer,
    sevalm_level_name text,
    color_value integer,
    time_span real,
    time_unit integer,
    alm_value_exp text,
    sms_delay_sent_cfg integer,
    sms_cont_exp text,
    is_valid integer,
    remark text
);

create table mod_mon_sevalm_instance (
    mon_type_id integer,
    instance_id integer,
    instance_name text,
    alarm_generate_time_exp text,
    alarm_resume_time_exp text,
    user_name text,
    time_stamp datetime,
    is_valid integer,
    remark text
);

create table mod_mon_sevalm_ne (
    mon_type_id integer,
    instance_id integer,
    oid text,
    city_id integer,
    district_id integer,
    bsc_oid text,
    region_name text,
    region_points text
);

create table mod_mon_shield_info (
    shield_id integer,
    shield_name text,
    request_user text,
    request_time datetime,
    is_running integer,
    execute_user text,
    execute_time datetime,
    cause text,
    remark text,
    cancel_reason text,
    cancel_user text,
    cancel_time datetime,
    shield_time_exp text
);

create table mod_mon_shield_ne_info (
    shield_id integer,
    mon_type_id integer,
    oid text,
    is_cancal_shield integer,
    opera_time datetime,
    object_level_id text
);

create table mod_mon_sms_user (
    user_id integer,
    user_name text,
    city_id integer,
    district_id integer,
    mobile1 text,
    mobile2 text,
    mobile3 text,
    is_used1 integer,
    is_used2 integer,
    is_used3 integer,
    email_address text,
    is_used_mail integer
);

create table mod_mon_sms_user_relation (
    sevalm_type_id integer,
    sevalm_instance_id integer,
    sevalm_level_id integer,
    user_id integer
);

create table mod_mon_sevalm_result (
    result_id integer,
    mon_type_id integer,
    instance_id integer,
    sevalm_level_id integer,
    object_level_id text,
    oid text,
    city_id integer,
    alarm_time datetime,
    alarm_value text,
    resume_time datetime
);

create table mod_mon_sms_content (
    sms_id integer,
    city_id integer,
    user_id integer,
    mobile text,
    send_time datetime,
    sms_content text
);

create table mod_mon_sms_alm_relation (
    sms_id integer,
    result_id integer
);

-- Cell and sector analyses (Specialties): repeaters of the sectors (GetZfzInfo: the repeater's position and its site's,
-- ne_bts_c, on the same time_stamp; RepeaterAlys: its first configuration, serial_no 0, and its opening time
-- dredge_time), the carrier frequencies each vendor uses (CfgCarrFreqDefine; sys_type 0 1X), the Huawei v6 sector-pair
-- switch counts (AdjSwitchCount; table and count column named in cdl_cfg_alysdata 'DTAdjSwitchCount',
-- is_nbr 1 when the target is a configured neighbour). The access distance (CellConnDistance, SectorConnDistance) reads
-- the raw CDL tables, which also have the columns vendor_id integer, version_id integer and init_pilot_str real; the
-- carrier pollution (CarrPolluteAlys) reads their pollution columns named in cdl_cfg_alysdata 'DTCarrPolluteAlys':
-- Huawei v6 init_/last_nrf3_ho .. nrf5_ho integer (handoffs to the polluting sector), init_/last_nrf3_paf .. nrf5_paf
-- integer (its sector number), init_/last_nrf3_site .. nrf5_site text (its OMC site id), found in necur_sector_c by
-- omc_oid (related_omc), sector_no and omc_siteid
create table ne_repeater_c (
    oid text,
    time_stamp datetime,
    lc_name text,
    city_id integer,
    related_bts text,
    related_sector text,
    longitude real,
    latitude real,
    to_sector_dist real,
    dredge_time datetime,
    serial_no integer,
    cover_model text,
    related_cid text,
    pn integer,
    project_state text
);

create table cfg_carrfreq_define (
    vendor_id integer,
    version_id integer,
    carr_id integer,
    carr_freq integer,
    sys_type integer,
    omc_oid text,
    bsc_oid text,
    city_id integer
);

create table perf_adjsector_1x_c_hw_v6_3 (
    oid text,
    related_bts text,
    tgt_oid text,
    is_nbr integer,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real
);

-- Location-error check (LocErrorChk): the hourly sector counters of every vendor (perf_sector_1x_c_3 above, read by
-- CellPerfRecordTCHTraffic: F0022 traffic as the second best server, F0023 traffic, F0119 switch attempts, F0120 switch
-- successes, F0121 their rate); the distance between neighbours (GetLocError5Table) reads the first configuration
-- (serial_no 0) of each relation in the carrier-neighbour table of the city's vendor (plat_vendor_table L00607), e.g.
-- Alcatel-Lucent v32's above

-- Overloaded network elements (OverCountBLL, through the RNOS query service whose stand-in is this database): Huawei
-- v6 EV-DO hourly carrier counters, the table and field of each counter named in plat_pm_counter_def; the average
-- number of users is in the second table, joined on oid and start_time
create table perf_carr_do_c_hw_v6_3 (
    oid text,
    related_sector text,
    related_sector_lcname text,
    related_bsc text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0004 real,
    F0005 real
);

create table perf_carr_do_c_hw_v6_part2_3 (
    oid text,
    related_sector text,
    related_bsc text,
    city_id integer,
    start_time datetime,
    s_hour integer,
    F0001 real
);

-- Experience database (Experiense, AnalysisModuleExperience): the entries (net_type 3 = 1X, the one the modules'
-- explanations read; categories and sub-categories are plat_dict types 500 and 501) and the entry that explains each
-- module result (mod_name = sub_mod_name = module key, location_no = result category)
create table mod_expdb_detail (
    exp_id integer,
    net_type integer,
    time_stamp datetime,
    user_name text,
    service_type text,
    vendor_id integer,
    version_id integer,
    category_id integer,
    sub_category_id integer,
    order_id integer,
    is_valid integer,
    scene text,
    cause text,
    solution text,
    remark text
);

create table mod_expdb_modulecfg (
    mod_name text,
    sub_mod_name text,
    location_no integer,
    exp_id integer,
    order_id integer,
    disp_type integer,
    remark text
);

-- New-site analysis (NewSiteAlys): the sites opened in a period (necur_bts_c birth_date, serial_no 0) and the carrier
-- counters of the new site and of its neighbour sites before and after it opened, read with the carrier's sector number

-- Radio-resource statistics (RadioResStat): the resources counted (s_comment: the query, {0} the level's column, {1} the
-- day and objects), read on the ne_ tables of the day
create table mod_radioresstat_cfg_resinfo (
    res_id integer,
    res_name text,
    parent_id integer,
    field_name text,
    s_comment text,
    is_valid integer
);

-- Cell performance table (PerfData.GetCellPerfTable): the hourly sector counters of the cells, by the field of each
-- counter's definition (plat_pm_counter_def field_name, e.g. Huawei v6's F0016, F0020, F0021)
create table perf_sector_c_3 (
    oid text,
    city_id integer,
    district_id integer,
    related_msc text,
    related_bsc text,
    related_bts text,
    lac text,
    start_time datetime,
    s_hour integer,
    gp integer,
    F0016 real,
    F0020 real,
    F0021 real
);


-- Custom query (Query/QueryQuery): the saved query templates, and the resource library of the attribute tables' fields
-- (plat_entity: field name, Chinese name and type, 1 number, 2 text, 3 date) that a query on an attribute table shows
create table mod_custom_query_template (
    template_id integer,
    template_name text,
    vendor_id integer,
    version_id integer,
    level_id text,
    ne_fields text,
    perf_fields text,
    para_fields text,
    condition text,
    user_name text,
    is_share integer,
    template_theme_id text,
    remark text
);

create table plat_entity (
    entity_name text,
    field_name text,
    lc_name text,
    data_type integer
);

-- PM query templates (TemplateQuery and its parts, ChildTemplate): the analysis models (the NE table of the analysis and
-- the fields of its area, nearea_fieldlist 'city^city_id$cellID^oid...'), the templates, each made of an NE area
-- (mod_pmq_nearea_list_info), a calculation expression (mod_pmq_guide_info) and a result display (mod_pmq_result_info)
-- template of the same analysis (analysisname = modle_type); TOPN templates, tasks and their results (wf_top_*)
create table mod_pmq_analysis_modle (
    modle_type text,
    pm_tablename text,
    element_tablename text,
    element_pm_constraints text,
    default_element_fields text,
    is_nettype integer,
    is_netype integer,
    is_vendor integer,
    is_pianqu integer,
    is_admarea integer,
    is_geoarea integer,
    is_treetype integer,
    is_sum integer,
    order_gui integer,
    nearea_fieldlist text,
    netflag text,
    modle_count_table text,
    level_id text
);

create table mod_pmq_info (
    modl_id integer,
    modl_name text,
    modl_type integer,
    ispublish integer,
    create_user text,
    create_date datetime,
    nearea_modl_id integer,
    guide_modl_id integer,
    result_modl_id integer,
    remark text,
    analysisname text,
    isdefault integer,
    netflag text
);

create table mod_pmq_nearea_list_info (
    nearea_modl_id integer,
    nearea_modl_name text,
    create_user text,
    create_date datetime,
    remark text,
    modl_type text,
    analysisname text,
    parent text,
    netflag text,
    district_list text,
    cities text,
    elements text,
    current_level text,
    vendors text
);

create table mod_pmq_guide_info (
    guide_modl_id integer,
    guide_modl_name text,
    create_user text,
    create_date datetime,
    remark text,
    modl_type text,
    analysisname text,
    parent text,
    netflag text,
    expression_structs text
);

create table mod_pmq_result_info (
    result_modl_id integer,
    result_modl_name text,
    create_user text,
    create_date datetime,
    remark text,
    modl_type text,
    analysisname text,
    parent text,
    netflag text,
    display_fields text,
    custom_fields text,
    sorts_fields text
);

create table wf_top_temp_def (
    temp_id integer,
    temp_type text
);

create table wf_top_task_cfg (
    task_id integer,
    temp_id integer,
    user_name text,
    city_list text
);

create table wf_top_ne_result (
    top_date datetime,
    task_id integer,
    task_name text,
    oid text,
    lc_name text,
    rang_inst_detail text,
    rang_inst_detail_name text,
    level_id text,
    city_id integer,
    district_id integer,
    top_n integer,
    counter_name text,
    counter_value real,
    relation_counter_list text,
    is_question integer,
    question_reason text,
    is_blind integer,
    is_problem integer,
    stat_time_range text,
    stat_hour_num integer,
    src_type text,
    busy_flag integer,
    exe_gp text
);

-- GIS map data (CommonGis, CommonGisData): repeaters, indoor distribution systems and RRUs (is_indoor 1: the indoor
-- layer) by day (ne_*) and current
-- (necur_*; ne_repeater_c as Specialties reads it, with the map's columns), the theme parameters of the map
-- (mod_commongis_themepara, each a view parameter of mod_common_paraview: the table and column of each vendor and
-- version, vendor 0 every vendor), the KPI threshold templates (template_type 1 single counter, 2 several counters)
-- and their ranges. Cell drill-down (CellAlys): perf_sector_c_3, the common hourly sector table (its F columns are
-- numbered as Huawei v6's counters; CellCounterTrend of seed.sql names the counters of the neighbours' performance)
create table necur_repeater_c (
    oid text,
    serial_no integer,
    lc_name text,
    city_id integer,
    cover_model text,
    related_bts text,
    related_sector text,
    related_cid text,
    pn integer,
    longitude real,
    latitude real,
    project_state text
);

create table ne_indoor_c (
    oid text,
    time_stamp datetime,
    serial_no integer,
    lc_name text,
    city_id integer,
    cover_model text,
    related_bts text,
    related_sector text,
    related_cid text,
    pn integer,
    longitude real,
    latitude real
);

create table necur_indoor_c (
    oid text,
    serial_no integer,
    lc_name text,
    city_id integer,
    cover_model text,
    related_bts text,
    related_sector text,
    related_cid text,
    pn integer,
    longitude real,
    latitude real
);

create table ne_rru_c (
    oid text,
    ext_oid text,
    time_stamp datetime,
    insert_time datetime,
    serial_no integer,
    city_id integer,
    district_id integer,
    lc_name text,
    pn integer,
    ant_faceid integer,
    related_bts text,
    related_sector text,
    address text,
    longitude real,
    latitude real,
    ant_num integer,
    ant_azimuth integer,
    ant_direct_type text,
    hor_bandwidth real,
    is_indoor integer
);

create table necur_rru_c (
    oid text,
    city_id integer,
    lc_name text,
    pn integer,
    ant_faceid integer,
    related_bts text,
    related_sector text,
    longitude real,
    latitude real,
    ant_azimuth integer,
    ant_direct_type text,
    hor_bandwidth real,
    is_indoor integer
);

create table mod_commongis_themepara (
    theme_para_id integer,
    theme_para_name text,
    view_para_id integer,
    is_valid integer,
    order_id integer
);

create table mod_commongis_kpi_template (
    template_id integer,
    template_name text,
    template_type integer,
    counter_id text,
    counter_name text,
    range_num integer,
    color_value integer,
    user_id text,
    is_system integer
);

create table mod_commongis_kpi_temprange (
    template_id integer,
    range_id integer,
    color_value integer,
    counter_id text,
    counter_name text,
    min_value real,
    max_value real
);

-- Reports (ReportDS under TchDropReport, TchBlockReport/TchBlockFlow, TchSwitchReport/TchSwitchFlow, TchConReport):
-- the counters they name (plat_pm_counter_def, seed.sql) are in the Huawei v6 cell table and in the site and carrier
-- tables below, which the reports know by these names (perf_bts_c..., perf_carr_c_hw_v6_3, perf_carr1x_c_tortavia_v3_3);
-- carriers are joined to their cell by related_sector. Alarms of the cells and of their sites: alm_info (orig_cause,
-- the cause), parameters: the tables named in plat_para_attrdef, row of the analysis end day (time_stamp).
alter table alm_info add column orig_cause text;
alter table alm_info_history add column orig_cause text;
alter table perf_sector_1x_c_hw_v6_3 add column F0002 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0007 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0008 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0009 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0010 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0013 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0014 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0015 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0019 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0033 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0035 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0037 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0040 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0041 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0088 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0091 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0106 real;
alter table perf_sector_1x_c_hw_v6_3 add column F0111 real;

create table perf_bts_c_hw_v6_3 (
    oid text,
    city_id integer,
    related_bsc text,
    start_time datetime,
    s_hour integer,
    F0037 real,
    F0040 real,
    F0046 real,
    F0047 real,
    F0066 real,
    F0093 real,
    F0096 real,
    F0113 real,
    F0116 real,
    F0174 real
);

create table perf_carr_c_hw_v6_3 (
    oid text,
    carr_id integer,
    related_sector text,
    city_id integer,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0001 real,
    F0002 real,
    F0026 real,
    F8233 real,
    F8234 real,
    F8235 real,
    F8236 real,
    F8239 real,
    F8240 real,
    F8241 real,
    F8242 real,
    F8608 real,
    F8609 real,
    F8610 real,
    F8611 real,
    F8612 real,
    F8613 real,
    F8614 real,
    F8615 real,
    F8616 real,
    F8617 real,
    F8618 real,
    F8619 real
);

create table perf_carr1x_c_tortavia_v3_3 (
    oid text,
    carr_id integer,
    related_sector text,
    city_id integer,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0039 real,
    F0139 real,
    F0142 real,
    F0807 real,
    F0808 real,
    F0809 real,
    F0812 real,
    F0813 real,
    F2606 real,
    F2607 real
);

alter table para_sector_1x_c_tortavia_v6 add column load_handover_allowed integer;
alter table para_sector_1x_c_tortavia_v6 add column load_threshold real;
alter table para_sector_1x_c_tortavia_v6 add column interfere_handover_allowed integer;
alter table para_sector_1x_c_tortavia_v6 add column handover_thresh_ec_i real;
alter table para_sector_1x_c_tortavia_v6 add column handover_thresh_rsscell real;
alter table para_sector_1x_c_tortavia_v6 add column rx_qual_thr_ul real;
alter table para_sector_1x_c_tortavia_v6 add column rltv_rx_lev_thr real;
alter table para_sector_1x_c_tortavia_v6 add column rltv_rx_qual_thr real;
alter table para_sector_1x_c_tortavia_v6 add column interfere_thr real;
alter table para_sector_1x_c_tortavia_v6 add column handover_ilim real;
alter table para_sector_1x_c_tortavia_v6 add column rss_pr real;
alter table para_carr_1x_c_hw_v6 add column p_con_interval real;
alter table para_carr_1x_c_hw_v6 add column p_con_ind real;
alter table para_carr_1x_c_hw_v6 add column rx_qual_thr_ul real;
alter table para_carr_1x_c_hw_v6 add column ms_txpwr_min_cell_cdma real;
alter table para_carr_1x_c_hw_v6 add column ms_txpwr_max_cell_cdma2000 real;
alter table para_carr_1x_c_hw_v6 add column lower_rxlevtch real;
alter table para_carr_1x_c_hw_v6 add column rxlev_thresh real;

-- Work orders (IWorkOrder): complaint orders from the complaint system (service 601, wf_zjzd_orig_compliant_order;
-- its input fields other than the coded ones go to the db_field_name of wf_cfg_serv_param_field), dispatched orders
-- (wf_zjzd_dipatch_order), the log of the interface calls (wf_web_service_log), complaints with blind spots (ts_info,
-- service 604); order numbers are <cfg_city.ab_name>-<yyyyMMdd>-<n>; departments and persons of plat_user
create table wf_cfg_service (
    service_id integer,
    service_version text,
    service_name text,
    service_desc text,
    param_tag_in text,
    param_tag_out text,
    provider_id text,
    customer_id text,
    provide_name text,
    customer_name text,
    db_tbl_name text
);

create table wf_cfg_serv_param_field (
    param_type integer,
    service_id integer,
    service_version text,
    field_name text,
    lc_name text,
    db_field_name text,
    data_type integer,
    max_len integer,
    dec_digits integer,
    is_mandatory integer,
    is_set_val integer,
    order_no integer,
    constraint_desc text,
    meaning text,
    is_viewed1 integer,
    is_viewed2 integer,
    is_viewed3 integer,
    remark text
);

create table wf_zjzd_orig_compliant_order (
    city_id integer,
    wf_sn text,
    wf_day_sn integer,
    src_main_sn text,
    belonged_city text,
    enter_time datetime,
    first_recept_time datetime,
    reponse_duration real,
    latest_reponse_time datetime,
    urgent_flag text,
    service_option integer,
    complaint_category integer,
    complaint_desc text,
    solve_person text,
    cur_process_status integer,
    cur_suspend_status integer,
    request_start_time datetime,
    request_stop_time datetime,
    permit_start_time datetime,
    permit_stop_time datetime,
    cue_finish_status integer,
    finish_remark text,
    dispatch_solv_order_status integer,
    dispatch_solv_order_num integer,
    related_order1 text,
    related_order2 text,
    related_order3 text,
    related_order4 text,
    related_order5 text
);

create table wf_zjzd_dipatch_order (
    city_id integer,
    city_name text,
    wf_sn text,
    rnop_wf_sn text,
    wf_day_sn integer,
    wf_type_id integer,
    rnop_wf_type_id integer,
    wf_context_id integer,
    rnop_wf_context_id integer,
    severity text,
    rnop_severity integer,
    order_cause text,
    rnop_order_cause text,
    order_desc text,
    rnop_order_desc text,
    generate_time datetime,
    req_person text,
    dispatch_person text,
    approve_nop_person text,
    receive_person text,
    cur_process_status integer,
    is_related_compliant integer,
    is_update_db integer,
    related_compliant_sn text,
    related_sector_oid_list text,
    related_sector_lcname_list text,
    source_id text,
    first_recept_time datetime,
    ordert_obj_code text,
    order_detail text,
    approve_main_person text,
    solve_person text,
    finish_desc text,
    db_update_desc text,
    valid_desc text,
    contactor_phone text,
    attached_file_num text,
    ftp_host text,
    ftp_account text,
    ftp_file_list text,
    reserve_txt1 text,
    reserve_txt2 text,
    reserve_txt3 text,
    reserve_txt4 text,
    reserve_txt5 text,
    reserve_txt6 text,
    reserve_txt7 text,
    reserve_txt8 text,
    reserve_txt9 text,
    reserve_txt10 text,
    ext_sys_sn text,
    finish_time datetime,
    finish_remark text
);

create table wf_web_service_log (
    provice_id integer,
    invoke_time datetime,
    last_sec integer,
    invoke_client_id text,
    invoke_server_id text,
    in_service_id integer,
    out_service_id integer,
    is_success integer,
    fail_remark text,
    input_para_str text,
    input_para_str_extend1 text,
    input_para_str_extend2 text,
    input_para_str_extend3 text,
    input_para_str_extend4 text,
    input_para_str_extend5 text,
    return_str text,
    return_str_extend1 text,
    return_str_extend2 text,
    return_str_extend3 text,
    return_str_extend4 text,
    return_str_extend5 text
);

create table ts_info (
    ts_id text,
    accept_date datetime,
    handle_date datetime,
    ts_problem_date datetime,
    ts_phenomenon text,
    ts_imsi_code text,
    ts_clog_code text,
    service_type text,
    ts_user_name text,
    linkman text,
    linktel text,
    ts_level integer,
    user_type integer,
    ts_detail text,
    ts_local_net text,
    ts_work_type text,
    ts_addr_type integer,
    ts_area text,
    ts_addr text,
    longitude text,
    latitude text,
    handle_result text,
    reason_type integer,
    handle_detail text,
    call_type integer,
    blind_addr text,
    scene_test_info text,
    import_user text,
    import_date datetime,
    import_mode integer
);

create table plat_user (
    user_id text,
    user_lcname text,
    dept_name text,
    city_id integer
);

-- Blind spots (IBlind): the active blind points, the sectors related to each (added with the point) and the sectors a
-- blind point affects (with their TOP-N counts); problem sectors (IProblemSector): active ones and, once cancelled,
-- their history; work-order files (ISCWorkFileMgr, the files under cfg_app_config ScWorkFIleFtpRoot); types of the
-- hot points of test plans (ModWorkTestType, category 1)
create table wf_blind_point_active (
    add_date datetime,
    point_sn integer,
    city_id integer,
    city_name text,
    area_name text,
    town_name text,
    detail_adress text,
    longitude real,
    latitude real,
    env_type text,
    in_or_out_door text,
    is_1x_blind text,
    is_do_blind text,
    is_planed text
);

create table wf_blind_sector_active (
    add_date datetime,
    blind_point_sn integer,
    blind_city_id integer,
    blind_detail_adress text,
    related_sector_oid text,
    related_sector_lcname text,
    add_cause_id integer,
    add_cause_remark text
);

create table wf_blind_sector_rel_active (
    blind_city_id integer,
    blind_point_sn integer,
    affected_sector_oid text,
    sector_topn_times integer
);

create table wf_problem_sector_active (
    city_id integer,
    city_name text,
    sector_oid text,
    sector_lcname text,
    related_bts text,
    related_bsc text,
    related_mgw text,
    related_msc text,
    add_cause_id integer,
    add_cause_remark text,
    add_start_time datetime,
    add_latest_time datetime,
    add_count integer,
    last_cause text,
    solve_cond text,
    remark text
);

create table wf_problem_sector_history (
    city_id integer,
    city_name text,
    sector_oid text,
    sector_lcname text,
    related_bts text,
    related_bsc text,
    related_mgw text,
    related_msc text,
    add_cause_id integer,
    add_cause_remark text,
    add_start_time datetime,
    add_latest_time datetime,
    add_count integer,
    last_cause text,
    solve_cond text,
    remark text,
    cancel_cause text,
    cancel_time datetime
);

create table wf_sc_work_file (
    wf_sn text,
    wf_day_sn integer,
    province_id integer,
    city_id integer,
    time_stamp datetime,
    file_type text,
    file_list text,
    file_path text,
    file_remark text,
    user_name text,
    download_count integer
);

create table mod_work_test_type (
    category_id integer,
    type_id integer,
    type_code text,
    type_name text,
    parent_id integer,
    order_id integer,
    remark text
);

-- System: KPI groups (PlatPmCounterVGroup), vendor version names (PlatCurrentInfo); the carrier frequencies of each
-- OMC (CarrfreqDefine) are the omc_oid, bsc_oid and city_id columns of cfg_carrfreq_define
create table plat_pm_counter_vgroup (
    vgroup_id integer,
    vgroup_name text,
    parent_id integer,
    vendor_id integer,
    version_id integer,
    level_id text,
    service_type integer,
    sys_group_id text,
    promote_info text,
    order_id integer,
    s_comment text,
    v_comment text
);

create table cfg_vendor_version (
    vendor_id integer,
    version_id integer,
    version_name text
);
