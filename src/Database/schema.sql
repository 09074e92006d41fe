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
    s_hour integer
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
    s_hour integer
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
    cover_related_sector text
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
    F0013 real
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
    F0026 real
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
    F0004 integer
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
    F0007 text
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
    t_comp_hard_data integer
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
    tgt_vendor_id integer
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
    tgt_vendor_id integer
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
    nghbr_config integer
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
    tgt_vendor_id integer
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

-- Important neighbour relations: the neighbour relation check marks them (is_imp_adj)
create table mod_para_imp_adj (
    city_id integer,
    oid text,
    related_sector text,
    carr_freq integer,
    tgt_oid text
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
alter table para_sector_1x_c_hw_v6 add column sctschm_prat integer;
alter table para_sector_1x_c_hw_v6 add column lac text;
alter table para_carr_1x_c_hw_v6 add column spm_maxtsprdidx integer;
alter table para_carr_1x_c_hw_v6 add column reg_zone text;
alter table para_sector_1x_c_tortavia_v6 add column pagech_prat integer;
alter table para_sector_1x_c_tortavia_v6 add column max_slot_cycle_index integer;
alter table para_sector_1x_c_tortavia_v6 add column ecamrepmaxnum integer;
alter table para_sector_1x_c_tortavia_v6 add column lac text;
alter table para_sector_1x_c_tortavia_v6 add column reg_zone text;

create table perf_sector_1x_c_3 (
    oid text,
    lc_name text,
    city_id integer,
    related_bsc text,
    related_bts text,
    start_time datetime,
    s_hour integer,
    F0023 real
);

-- Border optimisation (QueryBaseData): the attribute views of cfg_obj_attr (one row a column of a view of an object
-- type: cell, para1X of a vendor and version, perf1X), the same table as issue 21's hot spots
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
    return_str text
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

-- System: KPI groups (PlatPmCounterVGroup), vendor version names (PlatCurrentInfo), the carrier frequencies of each
-- vendor (CfgCarrFreqDefine: vendor_id, version_id, sys_type 0 1X) and of each OMC (CarrfreqDefine: omc_oid, bsc_oid,
-- city_id)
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
