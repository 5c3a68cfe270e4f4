// Stands in for the chart library Microsoft.Research.DynamicDataDisplay (not served by any registry):
// a line graph that draws its data source as a polyline in the plotter's visible rectangle.
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// 曲线
    /// </summary>
    public class LineGraph : FrameworkElement
    {
        private IPointDataSource dataSource;
        private Pen linePen = new Pen(Brushes.Black, 1);
        private double strokeThickness = 1;

        /// <summary>
        /// 曲线画笔
        /// </summary>
        public Pen LinePen
        {
            get { return linePen; }
            set { linePen = value; }
        }

        /// <summary>
        /// 线宽，0 不画线
        /// </summary>
        public double StrokeThickness
        {
            get { return strokeThickness; }
            // Setting this only turns drawing off at 0 and leaves LinePen's own thickness
            // unchanged, so lines are still drawn with the pen's width; in the library,
            // StrokeThickness sets the thickness of LinePen.
            set { strokeThickness = value; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public IPointDataSource DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource != null)
                    dataSource.DataChanged -= OnDataChanged;
                dataSource = value;
                if (dataSource != null)
                    dataSource.DataChanged += OnDataChanged;
                InvalidateVisual();
            }
        }

        private void OnDataChanged(object sender, System.EventArgs e)
        {
            Dispatcher.BeginInvoke(new System.Action(InvalidateVisual));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (dataSource == null || StrokeThickness == 0 || !(Parent is ChartPlotter plotter))
                return;
            Rect visible = plotter.Viewport.Visible;
            var points = dataSource.GetPoints().Select(p => new Point(
                (p.X - visible.X) / (visible.Width == 0 ? 1 : visible.Width) * ActualWidth,
                (1 - (p.Y - visible.Y) / (visible.Height == 0 ? 1 : visible.Height)) * ActualHeight)).ToList();
            if (points.Count < 2)
                return;
            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(points[0], false, false);
                ctx.PolyLineTo(points.Skip(1).ToList(), true, false);
            }
            drawingContext.DrawGeometry(null, LinePen, geometry);
        }
    }
}
