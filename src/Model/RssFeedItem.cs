/*
 * Plain data for one RSS feed item, with no logic: title, description, link, publish date and two
 * integer ids.
 */
using System;

namespace ApneaStaticTrainer.Model
{
    public class RssFeedItem
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Link { get; set; }

        public int ItemId { get; set; }

        public DateTime PublishDate { get; set; }

        public int ChannelId { get; set; }
    }
}
