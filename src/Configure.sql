-- Configure.sdf のテーブル
CREATE TABLE settings (name text, value text, contents text, created datetime, modified datetime);
CREATE TABLE repositories (code text, title text, installed int, question_path text, my_question_path text, print_path text, my_print_path text, image_path text);
