using System;
using System.Collections;
using System.Web;
using System.Web.Caching;

namespace Quatezo.Saml
{
    /// <summary>
    /// Represents access to the HttpCache.
    /// </summary>
    public class HttpCacheProvider : ISamlCacheProvider
    {
        /// <summary>
        /// Gets the number of items stored in the cache.
        /// </summary>
        /// <value>The number of items stored in the cache.</value>
        public int Count
        {
            get
            {
                // Every member reads HttpContext.Current, so it throws a NullReferenceException
                // when called outside an HTTP request, for example on a background thread.
                return HttpContext.Current.Cache.Count;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Object"/> with the specified key.
        /// </summary>
        public object this[string key]
        {
            get
            {
                return HttpContext.Current.Cache[key];
            }

            set
            {
                // The indexer setter overwrites any existing item with no expiration policy.
                // Setting null throws in the ASP.NET cache.
                HttpContext.Current.Cache[key] = value;
            }
        }

        /// <summary>
        /// Adds the specified item to the cache object with dependencies, expiration and priority policies, and a delegate you can use to notify your application when the inserted item is removed from the cache.
        /// </summary>
        public object Add(string key, object value, CacheDependency dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration, CacheItemPriority priority, CacheItemRemovedCallback onRemoveCallback)
        {
            // Cache.Add does not replace an existing key. It returns the item already stored, or
            // null when the new item was added.
            return HttpContext.Current.Cache.Add(key, value, dependencies, absoluteExpiration, slidingExpiration, priority, onRemoveCallback);
        }

        /// <summary>
        /// Gets the specified item from the Cache object.
        /// </summary>
        /// <param name="key">The identifier for the cache item to retrieve.</param>
        /// <returns>The retrieved cache item, or a null reference (Nothing in Visual Basic) if the key is not found.</returns>
        public object Get(string key)
        {
            return HttpContext.Current.Cache.Get(key);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the Cache object.
        /// </summary>
        /// <returns>An IDictionaryEnumerator for the Cache object.</returns>
        public IDictionaryEnumerator GetEnumerator()
        {
            return HttpContext.Current.Cache.GetEnumerator();
        }

        /// <summary>
        /// Removes the specified item from the Cache object.
        /// </summary>
        /// <param name="key">The cache key used to reference the item.</param>
        /// <returns>The item removed from the Cache. If the value in the key parameter is not found, returns a null reference (Nothing in Visual Basic).</returns>
        public object Remove(string key)
        {
            return HttpContext.Current.Cache.Remove(key);
        }

        /// <summary>
        /// Inserts an item into the Cache object with a cache key to reference its location.
        /// </summary>
        public void Insert(string key, object value)
        {
            // Insert replaces any existing item with the same key, unlike Add.
            HttpContext.Current.Cache.Insert(key, value);
        }

        /// <summary>
        /// Inserts an item into the Cache object with a cache key to reference its location and using the specified CacheDependency object for the cache item.
        /// </summary>
        public void Insert(string key, object value, CacheDependency dependencies)
        {
            HttpContext.Current.Cache.Insert(key, value, dependencies);
        }

        /// <summary>
        /// Inserts an item into the Cache object with dependencies and expiration policies.
        /// </summary>
        public void Insert(string key, object value, CacheDependency dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            HttpContext.Current.Cache.Insert(key, value, dependencies, absoluteExpiration, slidingExpiration);
        }

        /// <summary>
        /// Inserts an item into the Cache object that has a sliding expiration value. No cache dependency.
        /// </summary>
        public void Insert(string key, object value, TimeSpan slidingExpiration)
        {
            // There is no absolute expiry, so the item lives as long as it keeps being read within
            // the sliding window, for example 20 minutes after the last access.
            HttpContext.Current.Cache.Insert(key, value, null, Cache.NoAbsoluteExpiration, slidingExpiration, CacheItemPriority.Normal, null);
        }

        /// <summary>
        /// Inserts an item into the Cache object with dependencies, expiration and priority policies, and a delegate you can use to notify your application when the inserted item is removed from the cache.
        /// </summary>
        public void Insert(string key, object value, CacheDependency dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration, CacheItemPriority priority, CacheItemRemovedCallback onRemoveCallback)
        {
            HttpContext.Current.Cache.Insert(key, value, dependencies, absoluteExpiration, slidingExpiration, priority, onRemoveCallback);
        }
    }
}
