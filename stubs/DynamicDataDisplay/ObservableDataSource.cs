// Stands in for the chart library Microsoft.Research.DynamicDataDisplay (not served by any registry):
// a data source of items mapped to points by the caller's X/Y mappings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// 点数据源
    /// </summary>
    public interface IPointDataSource
    {
        /// <summary>
        /// 数据变化
        /// </summary>
        event EventHandler DataChanged;

        /// <summary>
        /// 当前的所有数据点
        /// </summary>
        IEnumerable<Point> GetPoints();
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>
    /// 可观察的数据源：数据项经映射成为数据点，未映射的坐标为 0
    /// </summary>
    public class ObservableDataSource<T> : IPointDataSource
    {
        private Func<T, double> xMapping;
        private Func<T, double> yMapping;
        private Func<T, Point> xyMapping;
        private readonly ObservableCollection<T> collection = new ObservableCollection<T>();

        /// <summary>
        /// 数据项
        /// </summary>
        public ObservableCollection<T> Collection
        {
            get { return collection; }
        }

        public event EventHandler DataChanged;

        public ObservableDataSource()
        {
            Collection.CollectionChanged += (s, e) => DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetXMapping(Func<T, double> mapping)
        {
            xMapping = mapping;
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            yMapping = mapping;
        }

        public void SetXYMapping(Func<T, Point> mapping)
        {
            xyMapping = mapping;
        }

        /// <summary>
        /// 在界面线程上追加一项：已在该线程上时立即追加
        /// </summary>
        public void AppendAsync(Dispatcher dispatcher, T item)
        {
            if (dispatcher.CheckAccess())
                Collection.Add(item);
            else
                dispatcher.BeginInvoke(new Action(() => Collection.Add(item)));
        }

        /// <summary>
        /// 追加多项
        /// </summary>
        public void AppendMany(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                Collection.Add(item);
        }

        public IEnumerable<Point> GetPoints()
        {
            return Collection.ToList().Select(item => xyMapping != null
                ? xyMapping(item)
                : new Point(xMapping == null ? 0 : xMapping(item), yMapping == null ? 0 : yMapping(item)));
        }
    }
}
