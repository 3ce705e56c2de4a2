/*
 * Reads the RSS feed at a file path or URL, parses it with the syndication library, and turns each
 * item into an RssFeedItem with its title, summary text, first link and publish date.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Xml;

namespace ApneaStaticTrainer.Model.Meta
{
    /// <summary>
    /// Reads an RSS 2.0 feed into feed items.
    /// </summary>
    public class RssManager
    {
        public static List<RssFeedItem> ReadFeed(string url)
        {
            using (XmlReader reader = XmlReader.Create(url))
            {
                SyndicationFeed feed = SyndicationFeed.Load(reader);
                // A missing title or summary becomes null, and an item without links gets a null
                // Link; PublishDate keeps the clock time and drops the offset.
                return feed.Items.Select(item => new RssFeedItem
                {
                    Title = item.Title != null ? item.Title.Text : null,
                    Description = item.Summary != null ? item.Summary.Text : null,
                    Link = item.Links.Select(link => link.Uri.ToString()).FirstOrDefault(),
                    PublishDate = item.PublishDate.DateTime
                }).ToList();
            }
        }
    }
}
