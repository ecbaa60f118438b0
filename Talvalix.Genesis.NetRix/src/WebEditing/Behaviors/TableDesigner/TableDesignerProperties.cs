using System.Drawing;

namespace Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner
{
	/// <summary>
	/// How the table designer behaves. ProcessTABKey makes Tab move the caret to the next cell;
	/// the others steer how the renderer draws the designer, which the stand-in surface does not.
	/// </summary>
	public class TableDesignerProperties
	{
		private bool sliderAddMode, processTABKey, withCellSelection, fastResizeMode;
		private Pen sliderLine;
		private Color cellSelectionBorderColor, cellSelectionColor;

		public bool SliderAddMode
		{
			get { return this.sliderAddMode; }
			set { this.sliderAddMode = value; }
		}

		public bool ProcessTABKey
		{
			get { return this.processTABKey; }
			set { this.processTABKey = value; }
		}

		public Pen SliderLine
		{
			get { return this.sliderLine; }
			set { this.sliderLine = value; }
		}

		public bool WithCellSelection
		{
			get { return this.withCellSelection; }
			set { this.withCellSelection = value; }
		}

		public Color CellSelectionBorderColor
		{
			get { return this.cellSelectionBorderColor; }
			set { this.cellSelectionBorderColor = value; }
		}

		public Color CellSelectionColor
		{
			get { return this.cellSelectionColor; }
			set { this.cellSelectionColor = value; }
		}

		public bool FastResizeMode
		{
			get { return this.fastResizeMode; }
			set { this.fastResizeMode = value; }
		}
	}
}
