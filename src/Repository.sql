-- Repository.sdf（教科DB）のテーブル
CREATE TABLE questions (id int PRIMARY KEY, title text, category_code text, my_flg text, filename text, uppdate int, created datetime, modified datetime);
CREATE TABLE GridTbl (id int PRIMARY KEY, title text, category_code text, my_flg text, filename text, created datetime, modified datetime, K1006 text, K1015 text);
CREATE TABLE property_values (id int PRIMARY KEY, question_id int, type_id int, value text);
CREATE TABLE property_types (id int PRIMARY KEY, name text, input_method text, input_option text, auth text, memo text, seq int, regist text, search text, grid text);
CREATE TABLE prints (id int PRIMARY KEY, title text, filename text, my_flg text, created datetime, modified datetime);
CREATE TABLE print_list (print_id int, question_id int, sort int, created datetime, modified datetime);
CREATE TABLE series (sort int, name text, display text, bunrui text, simbol text, instal int, school text, keyid int);
CREATE TABLE names (id int PRIMARY KEY, title text, path text, sort int, created datetime, modified datetime);
CREATE TABLE Templates (id int PRIMARY KEY, title text, path text, sort int, created datetime, modified datetime);
