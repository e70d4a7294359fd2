CREATE TABLE IF NOT EXISTS `{Category.Name}` (
`rec_id` INT UNSIGNED NOT NULL,
{Field.Definitions}PRIMARY KEY (`rec_id`)
{Index.Definitions}) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
