/*
 * Supplies the product name and version, both taken from the executing assembly's name, through
 * two static properties. A single instance is created lazily under a lock on first access and then
 * reused. The assembly is therefore read once per process, and both properties return values from
 * that one read.
 */
using System;
using System.Reflection;

namespace PoINT.ClusterSvc
{
    internal class ProductInfo
    {
        private string _productName;
        private string _productVersion;

        private static object _padLock = new object();
        private static ProductInfo _productInfo = null;

        private ProductInfo()
        {
            this.GetProductInfoFromAssembly();
        }

        private void GetProductInfoFromAssembly()
        {
            // get info from assembly
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName aName = assembly.GetName();

            _productName = aName.Name;
            _productVersion = aName.Version.ToString();
        }

        private static ProductInfo GetInstance()
        {
            // Holding the lock across the null test and the creation means concurrent first
            // callers all receive the same instance.
            lock (_padLock)
            {
                if (_productInfo == null)
                {
                    lock (_padLock)
                    {
                        _productInfo = new ProductInfo();
                    }
                }
                return _productInfo;
            }
        }

        public static string ProductName
        {
            get
            {
                // string.Empty is what callers get if no instance is available.
                string productName = string.Empty;
                ProductInfo productInfo = ProductInfo.GetInstance();
                if (productInfo != null)
                {
                    productName = productInfo._productName;
                }
                return productName;
            }
        }

        public static string ProductVersion
        {
            get
            {
                // Same pattern as ProductName, reading the cached version string instead.
                string productVersion = string.Empty;
                ProductInfo productInfo = ProductInfo.GetInstance();
                if (productInfo != null)
                {
                    productVersion = productInfo._productVersion;
                }
                return productVersion;
            }
        }
    }
}
