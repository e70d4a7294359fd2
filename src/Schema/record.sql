-- The record table: the fixed fields of every category and the record's full text.
CREATE TABLE IF NOT EXISTS `record` (
`rec_id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
`rec_title` VARCHAR(250) DEFAULT NULL,
`rec_body` TEXT DEFAULT NULL,
`rec_url` VARCHAR(2000) DEFAULT NULL,
`rec_foreign_key` TEXT DEFAULT NULL,
`rec_original_time` DATETIME DEFAULT NULL,
`rec_fulltext` TEXT DEFAULT NULL,
PRIMARY KEY (`rec_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
