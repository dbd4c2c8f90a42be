/*
 * Static registry mapping an interface type to its service instance, with a second table of
 * logging stub implementations used as fallbacks. Callers Register an instance under T, and
 * GetService<T> then returns it. When nothing is registered, GetService either throws or, with
 * errorOnFailure false, looks up the stub for T. All state is static, so registrations are shared
 * process-wide and last until Unregister.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cytera.Core
{
    public class ServiceLocator
    {
        /// <summary>
        /// Keyed by the generic type argument given at registration, not by the instance's runtime
        /// type.
        /// </summary>
        private static IDictionary mServiceMap;
        private static IDictionary mNullServiceMap;

        /// <summary>
        /// Runs once before first use; every stub is created here, so their constructors, and any
        /// logging in them, run then.
        /// </summary>
        static ServiceLocator()
        {
            mServiceMap = new Dictionary<Type, object>();

            mNullServiceMap = new Dictionary<Type, object>();
            mNullServiceMap.Add(typeof(IAnalyticsService), new NullAnalyticsService());
            mNullServiceMap.Add(typeof(ICoroutineService), new NullCoroutineService());
            mNullServiceMap.Add(typeof(IReferralStoreService), new NullReferralStoreService());
            mNullServiceMap.Add(typeof(IBurstlyService), new NullBurstlyService());
            mNullServiceMap.Add(typeof(IFacebookService), new NullFacebookService());
            mNullServiceMap.Add(typeof(IInAppShopService), new NullInAppShopService());
            mNullServiceMap.Add(typeof(IGameCenterService), new NullGameCenterService());
            mNullServiceMap.Add(typeof(IFrameSamplerService), new NullFrameSamplerService());
            mNullServiceMap.Add(typeof(IPlatformService), new NullPlatformService());
            mNullServiceMap.Add(typeof(ILocalNotificationService), new NullLocalNotificationService());
        }

        public static void Register<T>(T service)
        {
            GameLog.Log("Register service:" + typeof(T), "SYSTEM");
            // A second Register for the same T replaces the earlier instance instead of throwing.
            if (!Exist<T>())
            {
                mServiceMap.Add(typeof(T), service);
            }
            else
            {
                GameLog.Log("Service already exists! Replacing.", "SYSTEM");
                mServiceMap[typeof(T)] = service;
            }
        }

        public static void Unregister<T>()
        {
            // Removing a type that was never registered does nothing.
            mServiceMap.Remove(typeof(T));
        }

        public static T GetService<T>(bool errorOnFailure = true)
        {
            if (Exist<T>())
            {
                // The cast uses the same T as the key, so it succeeds for anything stored through
                // Register<T>.
                return (T)mServiceMap[typeof(T)];
            }

            if (errorOnFailure)
            {
                throw new ApplicationException("The requested service is not registered.");
            }
            else
            {
                try
                {
                    return (T)mNullServiceMap[typeof(T)];
                }
                catch (KeyNotFoundException )
                {
                    throw new ApplicationException("The requested nullservice not exist.");
                }
            }
        }

        public static bool Exist<T>()
        {
            // Only the registered map is checked; a stub for T does not make this true.
            return mServiceMap.Contains(typeof(T));
        }
    }
}
