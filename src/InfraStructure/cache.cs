/*
 * Wraps Akavache's LocalMachine cache with keys scoped to a user. Every key is stored as UserName
 * + "_" + key. Reads of a missing key give default(T), while other read errors propagate. A failed
 * insert removes the key instead of throwing. Removal and flush swallow every exception.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using System.Collections.Generic;
namespace MELVILIN.InfraStructure
{
    public class Cache
    {
        public string UserName { get; set; }
        public Cache(string User)
        {
            this.UserName = User;
            // BlobCache.ApplicationName is static and shared by every Cache instance, and each new
            // instance sets it again.
            BlobCache.ApplicationName = "MELVILIN";
        }

        public async Task RemoveObject(string key)
        {
            try
            {
                // For user "u1" and key "grades", the stored key is "u1_grades". A null UserName
                // turns it into "_grades".
                await BlobCache.LocalMachine.Invalidate(UserName+"_"+key).GetAwaiter();
            }
            catch (Exception ex)
            {

            }
        }

        public async Task<T> GetObject<T>(string key)
        {
            try
            {
                T one = await BlobCache.LocalMachine.GetObject<T>(UserName + "_" + key).GetAwaiter();
                return one;
            }
            catch (KeyNotFoundException ex)
            {
                // A missing key is not an error for callers: they receive null for reference types
                // and zero or false for value types.
                return default(T); 
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task InsertObject<T>(string key, T value)
        {
            try
            {
                // Entries expire ten days after insertion.
                await BlobCache.LocalMachine.InsertObject(UserName + "_" + key, value, TimeSpan.FromDays(10)).GetAwaiter();
            }
            catch (Exception ex)
            {
                // If the insert fails, the key is invalidated, so an older value under the same
                // key is not read back later.
                await RemoveObject(key);
            }
        }

        public async Task Flush()
        {
            try
            {
                await BlobCache.LocalMachine.Flush().GetAwaiter();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
