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
