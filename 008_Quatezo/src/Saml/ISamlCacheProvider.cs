using System;
using System.Collections;
using System.Web;
using System.Web.Caching;

namespace Quatezo.Saml
{
    /// <summary>
    /// An internal cache provider.
    /// </summary>
    public interface ISamlCacheProvider
    {
        /// <summary>
        /// Gets the number of cache items.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets or sets an internal SAML provider by key.
        /// </summary>
        /// <param name="key">
        /// The key to get or set the value of.
        /// </param>
        /// <returns>
        /// An internal SAML provider.
        /// </returns>
        object this[string key] { get; set; }

        /// <summary>
        /// Adds an internal SAML provider to the cache by key.
        /// </summary>
        /// <param name="key">
        /// The key to get or set the value of.
        /// </param>
        /// <param name="value">
        /// The SAML provider to cache.
        /// </param>
        /// <param name="dependencies">
        /// The dependencies that need to be removed when the SAML provider is removed.
        /// </param>
        /// <param name="absoluteExpiration">
        /// The date and time that this SAML provider should expire.
        /// </param>
        /// <param name="slidingExpiration">
        /// The amount of time that should elapse before removing an SAML provider from the cache.
        /// </param>
        /// <param name="priority">
        /// The priority of removing SAML provider when running low on memory from other cache items.
        /// </param>
        /// <param name="onRemoveCallback">
        /// The delegate to call when removing or expiring the SAML provider from the cache.
        /// </param>
        /// <returns>
        /// The SAML provider.
        /// </returns>
        object Add(
            string key,
            object value,
            CacheDependency dependencies,
            DateTime absoluteExpiration,
            TimeSpan slidingExpiration,
            CacheItemPriority priority,
            CacheItemRemovedCallback onRemoveCallback);

        /// <summary>
        /// Gets an SAML provider from the cache by its key.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to retrieve from the cache.
        /// </param>
        /// <returns>
        /// The SAML provider.
        /// </returns>
        object Get(
            string key);

        /// <summary>
        /// Gets an enumerator that is used to retrieve all cached items.
        /// </summary>
        /// <returns>
        /// The enumerator used to retrieve all cached items.
        /// </returns>
        IDictionaryEnumerator GetEnumerator();

        /// <summary>
        /// Removes an SAML provider from the cache by its key.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to remove from the cache.
        /// </param>
        /// <returns>
        /// The removed SAML provider.
        /// </returns>
        object Remove(
            string key);

        /// <summary>
        /// Inserts an internal SAML provider into the cache by specifying its key and value.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to insert into the cache.
        /// </param>
        /// <param name="value">
        /// The SAML provider to insert into the cache.
        /// </param>
        void Insert(
            string key,
            object value);

        /// <summary>
        /// Inserts an internal SAML provider into the cache by specifying its key, value and dependencies.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to insert into the cache.
        /// </param>
        /// <param name="value">
        /// The SAML provider to insert into the cache.
        /// </param>
        /// <param name="dependencies">
        /// The dependencies that need to be removed when this SAML provider is removed.
        /// </param>
        void Insert(
            string key,
            object value,
            CacheDependency dependencies);

        /// <summary>
        /// Inserts an internal SAML provider into the cache by specifying its key, value, dependencies
        /// and expiration policies.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to insert into the cache.
        /// </param>
        /// <param name="value">
        /// The SAML provider to insert into the cache.
        /// </param>
        /// <param name="dependencies">
        /// The dependencies that are needed to remove from the cache when this SAML provider is removed.
        /// </param>
        /// <param name="absoluteExpiration">
        /// The date and time that this SAML provider should expire.
        /// </param>
        /// <param name="slidingExpiration">
        /// The amount of time that should elapse before removing an SAML provider from the cache.
        /// </param>
        void Insert(
            string key,
            object value,
            CacheDependency dependencies,
            DateTime absoluteExpiration,
            TimeSpan slidingExpiration);

        /// <summary>
        /// Inserts an internal SAML provider into the cache by specifying its key,
        /// value and sliding expiration policy.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to insert into the cache.
        /// </param>
        /// <param name="value">
        /// The SAML provider to insert into the cache.
        /// </param>
        /// <param name="slidingExpiration">
        /// The amount of time that should elapse before removing an SAML provider from the cache.
        /// </param>
        void Insert(
            string key,
            object value,
            TimeSpan slidingExpiration);

        /// <summary>
        /// Inserts an internal SAML provider into the cache by specifying its key, value, dependencies,
        /// expiration policies and a delegate for informing the calling application when the item
        /// is from the cache.
        /// </summary>
        /// <param name="key">
        /// The key of the SAML provider to insert into the cache.
        /// </param>
        /// <param name="value">
        /// The SAML provider to insert into the cache.
        /// </param>
        /// <param name="dependencies">
        /// The dependencies that are needed to remove from the cache when this SAML provider is removed.
        /// </param>
        /// <param name="absoluteExpiration">
        /// The date and time that this SAML provider should expire.
        /// </param>
        /// <param name="slidingExpiration">
        /// The amount of time that should elapse before removing an SAML provider from the cache.
        /// </param>
        /// <param name="priority">
        /// The priority of removing an SAML provider from the cache when running low on memory from other cached items.
        /// </param>
        /// <param name="onRemoveCallback">
        /// The delegate to call when removing or expiring the SAML provider from the cache.
        /// </param>
        void Insert(
            string key,
            object value,
            CacheDependency dependencies,
            DateTime absoluteExpiration,
            TimeSpan slidingExpiration,
            CacheItemPriority priority,
            CacheItemRemovedCallback onRemoveCallback);
    }
}
