using System;
using System.Globalization;
using System.Net;
using System.Xml;

namespace Rss
{
	/// <summary>
	/// An RSS feed read from the web: RSS 0.91, 0.92 and 2.0 (rss) or RSS 0.90 and 1.0 (rdf:RDF)
	/// </summary>
	[Serializable]
	public class RssFeed
	{
		/// <summary>
		/// Namespace of the W3C Basic Geo elements geo:lat and geo:long
		/// </summary>
		public const string GeoNamespace = "http://www.w3.org/2003/01/geo/wgs84_pos#";

		private string url = RssDefault.String;
		private RssChannelCollection channels = new RssChannelCollection ();
		private DateTime lastModified = RssDefault.DateTime;
		private string eTag = RssDefault.String;

		/// <summary>
		/// The url the feed was read from
		/// </summary>
		public string Url
		{
			get { return url; }
		}

		/// <summary>
		/// The &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannels&lt;/a&gt; of the feed
		/// </summary>
		public RssChannelCollection Channels
		{
			get { return channels; }
		}

		/// <summary>
		/// Reads a feed from the response to the request
		/// </summary>
		public static RssFeed Read (HttpWebRequest request)
		{
			return Read (request, null);
		}

		/// <summary>
		/// Reads a feed again, asking the server whether it changed since oldFeed was read
		/// </summary>
		/// <returns>oldFeed when the server answers 304 Not Modified, else the feed read</returns>
		public static RssFeed Read (HttpWebRequest request, RssFeed oldFeed)
		{
			if (oldFeed != null)
			{
				if (oldFeed.lastModified != RssDefault.DateTime)
					request.IfModifiedSince = oldFeed.lastModified;
				if (oldFeed.eTag != RssDefault.String)
					request.Headers.Add ("If-None-Match", oldFeed.eTag);
			}

			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse) request.GetResponse ();
			}
			catch (WebException e)
			{
				HttpWebResponse notModified = e.Response as HttpWebResponse;
				if (oldFeed == null || notModified == null || notModified.StatusCode != HttpStatusCode.NotModified)
					throw;
				notModified.Close ();
				return oldFeed;
			}

			using (response)
			{
				RssFeed feed = new RssFeed ();
				feed.url = request.RequestUri.ToString ();
				if (response.Headers ["Last-Modified"] != null)
					feed.lastModified = response.LastModified;
				feed.eTag = RssDefault.Check (response.Headers ["ETag"]);

				XmlReaderSettings settings = new XmlReaderSettings ();
				settings.DtdProcessing = DtdProcessing.Ignore;
				XmlDocument document = new XmlDocument ();
				document.Load (XmlReader.Create (response.GetResponseStream (), settings));
				XmlElement root = document.DocumentElement;

				foreach (XmlElement channelElement in root.SelectNodes ("*[local-name()='channel']"))
				{
					RssChannel channel = new RssChannel ();
					// RSS 0.90 and 1.0 keep the items beside the channel, under rdf:RDF.
					XmlElement itemParent = root.LocalName == "RDF" ? root : channelElement;
					foreach (XmlElement itemElement in itemParent.SelectNodes ("*[local-name()='item']"))
						channel.Items.Add (ReadItem (itemElement));
					feed.channels.Add (channel);
				}
				return feed;
			}
		}

		private static RssItem ReadItem (XmlElement itemElement)
		{
			RssItem item = new RssItem ();
			foreach (XmlNode node in itemElement.ChildNodes)
			{
				string text = node.InnerText.Trim ();
				float coordinate;
				Uri link;
				if (node.NamespaceURI == GeoNamespace
					&& float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out coordinate))
				{
					if (node.LocalName == "lat")
						item.Latitude = coordinate;
					else if (node.LocalName == "long")
						item.Longitude = coordinate;
				}
				else if (node.NamespaceURI == itemElement.NamespaceURI && node.NodeType == XmlNodeType.Element)
				{
					if (node.LocalName == "title")
						item.Title = text;
					else if (node.LocalName == "description")
						item.Description = text;
					else if (node.LocalName == "link" && Uri.TryCreate (text, UriKind.Absolute, out link))
						item.Link = link;
				}
			}
			return item;
		}
	}
}
