/*
 * Holds the request host and user agent for web calls and a per-instance CookieContainer, plus
 * static helpers that turn a cookie container into a binary stream and back. RestoreCookies
 * deserializes through CookieSerializationBinder, which resolves each type name in the stream and
 * accepts only a fixed set of types; anything else, or any read error, is logged and gives an
 * empty container.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Velsavo.NewAndroidApp;

namespace Velsavo.NewAndroidApp
{
    public class UserAuthentication
    {
        public const string RequestDomainName = "mobile.velsavo.com";
        public const bool WithForti = false;

        public static string UserAgent
        {
            get
            {
                string UA = "Velsavo Android";
                try
                {
                    UA = "Velsavo Android";
                }
                catch(Exception ex)
                {
                    UA = "Velsavo Android";
                }

                return UA;
            }
        }
                
        public CookieContainer Cookies;

        public UserAuthentication()
        {
            Cookies = new CookieContainer();
        }

        public virtual string FormCodeProperty { get; set; }

        public static CookieContainer RestoreCookies(Stream stream)
        {
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new CookieSerializationBinder();
                // Each type named in the stream goes through the binder, which throws for any type
                // it does not accept.
                return (CookieContainer) formatter.Deserialize(stream);
            }
            catch (Exception exception)
            {
                Android.Util.Log.Error("Velsavo.Android", exception.Message);
                // Any failure, a rejected type included, yields an empty container, so callers
                // never receive null.
                return new CookieContainer();
            }
        }

        public static Stream SaveCookies(CookieContainer cookieJar)
        {
            Stream stream = new MemoryStream();

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, cookieJar);

            // Rewinds so the caller reads from the first byte; the returned MemoryStream belongs
            // to the caller.
            stream.Seek(0L, SeekOrigin.Begin);
            return stream;
        }

        sealed class CookieSerializationBinder : SerializationBinder
        {
            static readonly Type[] AllowedSystemTypes =
            {
                typeof(object), typeof(string), typeof(bool), typeof(int), typeof(long),
                typeof(DateTime), typeof(Uri), typeof(Version), typeof(System.Globalization.CompareInfo)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes an unknown type come back as null instead of throwing; null
                // and disallowed types both end in SerializationException.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Unexpected type in cookie data.");
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by element type, generics only as List&lt;T&gt; with allowed
            /// arguments, other types by exact namespace System.Net or System.Collections or the
            /// list above. For example, List&lt;Cookie&gt;[] passes through List&lt;Cookie&gt; to
            /// Cookie in System.Net, while Dictionary&lt;string, int&gt; fails as a generic that is
            /// not List&lt;T&gt;.
            /// </summary>
            static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() != typeof(List<>))
                    {
                        return false;
                    }
                    foreach (var argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return type.Namespace == "System.Net" || type.Namespace == "System.Collections" || Array.IndexOf(AllowedSystemTypes, type) >= 0;
            }
        }
    }
}
