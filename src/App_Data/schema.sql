-- The site's database (T-SQL), with its seed data. The admin account is admin / admin.
create table config (
    W_WebSiteName nvarchar(100), W_Webtitle nvarchar(100), W_WebSiteUrl nvarchar(200),
    W_StatMastName nvarchar(50), W_StatMastEmail nvarchar(100), W_StatMastQQ nvarchar(50),
    W_StatMastICP nvarchar(50), W_WebSiteKeyword nvarchar(200), W_WebSiteIntr nvarchar(500),
    W_Webtongji ntext, W_WorryNeed ntext);
create table type (id int identity(1,1) primary key, classid int default 0, class_name nvarchar(50), board_name nvarchar(50));
create table news (
    id int identity(1,1) primary key, classid int, boardid int, title nvarchar(200), contents ntext,
    oSource nvarchar(100), oAuthor nvarchar(50), picurl nvarchar(200) default '',
    data datetime default (getdate()), hklick int default 0, pinglun int default 0);
create table Comment (id int identity(1,1) primary key, newsid int, username nvarchar(50), conent ntext, ip nvarchar(50), data datetime default (getdate()));
create table links (id int identity(1,1) primary key, title nvarchar(100), logo nvarchar(200), url nvarchar(200), txt_or_logo int default 0, contents nvarchar(500));
create table admin (id int identity(1,1) primary key, usersname nvarchar(50), password nvarchar(50));

insert into config values ('小站新闻', '每日新闻', 'http://127.0.0.1:8080/', '站长', 'webmaster@example.com', '10000',
    'ICP-000000', '新闻,资讯', '每日的新闻与资讯', '', '坏话|笨蛋|badword');
insert into admin (usersname, password) values ('admin', '21232F297A57A5A743894A0E4A801FC3');
insert into type (classid, class_name, board_name) values (0, '国内新闻', '');
insert into type (classid, class_name, board_name) values (0, '科技新闻', '');
insert into type (classid, class_name, board_name) values (1, '', '时政');
insert into type (classid, class_name, board_name) values (1, '', '社会');
insert into type (classid, class_name, board_name) values (2, '', '互联网');
insert into news (classid, boardid, title, contents, oSource, oAuthor, data) values (1, 3, '全国春运开始', '<p>今年的春运从今天开始。</p>', '本站', '小李', '2026-12-01 08:00:00');
insert into news (classid, boardid, title, contents, oSource, oAuthor, data) values (1, 4, '城市新建公园开放', '<p>新公园今天向市民开放。</p>', '本站', '小王', '2026-12-02 09:30:00');
insert into news (classid, boardid, title, contents, oSource, oAuthor, picurl, data) values (2, 5, '新一代手机发布', '<p>新手机今天发布。</p>', '科技报', '小张', 'images/nonebig.gif', '2026-12-03 10:15:00');
insert into news (classid, boardid, title, contents, oSource, oAuthor, data) values
    (1, 3, '春运火车票开售', '<p>火车票今天开始发售。</p>', '本站', '小李', '2026-12-04 08:00:00'),
    (1, 3, '春运返乡高峰到来', '<p>返乡的人越来越多。</p>', '本站', '小李', '2026-12-05 08:00:00'),
    (1, 3, '春运天气提示', '<p>出行前请留意天气。</p>', '本站', '小李', '2026-12-06 08:00:00'),
    (1, 3, '春运志愿者上岗', '<p>车站的志愿者已经上岗。</p>', '本站', '小李', '2026-12-07 08:00:00'),
    (1, 3, '春运自驾出行指南', '<p>自驾出行请注意安全。</p>', '本站', '小李', '2026-12-08 08:00:00'),
    (1, 3, '春运航班增加', '<p>各航空公司增加了航班。</p>', '本站', '小李', '2026-12-09 08:00:00'),
    (1, 3, '春运客流创新高', '<p>今年的客流创下新高。</p>', '本站', '小李', '2026-12-10 08:00:00'),
    (1, 3, '春运结束', '<p>春运在今天结束。</p>', '本站', '小李', '2026-12-11 08:00:00');
insert into links (title, logo, url, txt_or_logo, contents) values ('示例链接', '~/images/nopic.gif', 'http://example.com/', 0, '');
