// Stands in for the chart library Microsoft.Research.DynamicDataDisplay (not served by any registry):
// a plotter that lays its line graphs over each other and fits them into one visible rectangle.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// 图表：子元素中的曲线叠放显示
    /// </summary>
    public class ChartPlotter : Grid
    {
        /// <summary>
        /// 可视区
        /// </summary>
        public Viewport2D Viewport
        {
            get { return viewport; }
        }

        /// <summary>
        /// 水平轴
        /// </summary>
        public object MainHorizontalAxis { get; set; }

        /// <summary>
        /// 垂直轴
        /// </summary>
        public object MainVerticalAxis { get; set; }

        private readonly Viewport2D viewport;

        public ChartPlotter()
        {
            viewport = new Viewport2D(this);
        }
    }

    /// <summary>
    /// 时间图表
    /// </summary>
    public class TimeChartPlotter : ChartPlotter
    {
    }

    /// <summary>
    /// 图表可视区
    /// </summary>
    public class Viewport2D
    {
        private readonly ChartPlotter plotter;
        private Rect visible = new Rect(0, 0, 1, 1);

        /// <summary>
        /// 当前可视的数据范围
        /// </summary>
        public Rect Visible
        {
            get { return visible; }
        }

        public Viewport2D(ChartPlotter plotter)
        {
            this.plotter = plotter;
        }

        /// <summary>
        /// 可视范围取所有曲线的数据点范围并重绘
        /// </summary>
        public void FitToView()
        {
            var graphs = plotter.Children.OfType<LineGraph>().ToList();
            Rect bounds = Rect.Empty;
            foreach (var graph in graphs)
            {
                if (graph.DataSource == null)
                    continue;
                foreach (Point p in graph.DataSource.GetPoints())
                    bounds.Union(p);
            }
            if (!bounds.IsEmpty)
                visible = bounds;
            graphs.ForEach(g => g.InvalidateVisual());
        }
    }
}
