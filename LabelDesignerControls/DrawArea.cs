/*
 * Provides a label design surface that paints an optional grid into a cached bitmap, draws the
 * objects of a GraphicsList over it, and forwards left-button mouse input to the active Tool,
 * picked from a tools array indexed by DrawToolType. Initialize must be called after construction:
 * it creates the list and the tools, and sets the owner and DocManager links that the input
 * handlers, the context menu and SetDirty depend on. Every property that changes the grid clears
 * _Bitmap, and the next paint rebuilds it in DrawControl. Undo history is a queue of cloned
 * GraphicsList snapshots with a position index. AddActionToHistory feeds it from mouse-up, text
 * editing and the list's own History and Clear events. While MouseTrackingOn is set, the control
 * filters the application's mouse messages, redraws a red track line and raises HooverValue with
 * the position converted to scale units.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Label.Designer.Utils;
using System.Diagnostics;

namespace Label.Designer.Controls
{
    /// <summary>
    /// IMessageFilter lets the control see mouse messages for the whole application through
    /// PreFilterMessage, but only while MouseTrackingOn has registered it with
    /// Application.AddMessageFilter.
    /// </summary>
    public class DrawArea : System.Windows.Forms.UserControl, IMessageFilter
	{
        /// <summary>
        /// Snapshots of the GraphicsList for undo and redo, oldest first. The queue is read by
        /// index through ToArray and rebuilt when trimmed, rather than only dequeued. The 50 is an
        /// initial capacity, not a limit.
        /// </summary>
        Queue m_GraphicListCollection;
        Graphics currentGraphics = null;
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// Index in m_GraphicListCollection of the snapshot that matches the current list; -1 means
		/// the history is empty. The constructor resets it to -1 before adding the first snapshot.
		/// </summary>
		int m_GraphicListCollectionPosition = 0;
        /// <summary>
        /// Time of the last mouse-down. MouseUp compares it with the current time to decide whether
        /// the press lasted long enough to record history.
        /// </summary>
        System.DateTime startClick = System.DateTime.Now;
        // Replace tags
        private const string PACKDATE = "<packdate>";
  
        /// <summary>
        /// PRICE and USEBY carry a '#' part after their tag. leaveEditing recognises text
        /// containing "&lt;price&gt;#" or "&lt;useby&gt;#" and sends it through validation instead
        /// of storing it as typed.
        /// </summary>
        private const string PRICE = "<price>"+"#00000.00";

        private const string USEBY = "<useby>"+"#010";

        private const string BATCH = "<serial>";

        private const string PRODREF = "<prodref>";

        private const string SUMPRICE = "<sumprice>";

        private const string WEIGHT = "<weight>";

        private const string HIDEPRICE = "<notvisibleprice>";

        private System.Windows.Forms.TextBox txtEditbox;
        /// <summary>
        /// Object whose text the edit box is changing. showEditBox sets it and leaveEditing writes
        /// the box's text back to it.
        /// </summary>
        private DrawObject currentEditingTextObject = null;
        private const string PICTURE = "<picture>"+"#NAVN.PCX";

        private GraphicsList graphicsList;
        private DrawToolType activeTool;
        private Tool[] tools;
        /// <summary>
        /// Rubber-band rectangle in control coordinates. DrawNetSelection draws it only while
        /// drawNetRectangle is true.
        /// </summary>
        private System.Drawing.Rectangle netRectangle;
        private System.Windows.Forms.Form owner;
        private Label.Designer.Manager.DocManager docManager;

        private bool drawNetRectangle = false;
        private bool _bDrawLine = false;
        private bool _bInControl = false;
        private int _iMousePosition = 1; //Represent the mouse position in pixels
        private int _iOldMousePosition = -1; //Represent the old mouse position in pixels
        private Bitmap _Bitmap=null; //Represent the control's backgroud when drawing the control

        /// <summary>
        /// Only the ScaleMode and MajorInterval setters assign this; ZoomFactor reaches it through
        /// ScaleMode. It stays zero until one of them runs.
        /// </summary>
        private int _Scale; //Represent the amount of pixel that represent the major interval
        /// <summary>
        /// Computed by the StartValue setter as StartValue * _Scale / _iMajorInterval. For example,
        /// a StartValue of 2 in inches at 96 pixels per inch gives 192.
        /// </summary>
        private int _ScaleStartValue; //Represent the amount of pixel that the start doesn't represent the major interval
        private bool _ShowGrid=false; //Determine if the default background Paper is show or not
        private RulerAlignment _RulerAlignment = RulerAlignment.BottomOrRight; //How the Paper should be rendered
        private Orientation _Orientation; //How the Paper should be oriented
        private System.Windows.Forms.Border3DStyle _i3DBorderStyle= System.Windows.Forms.Border3DStyle.Etched; //The curent border style used
        private int _iMajorInterval=100; //The major interval. Ie if the ScaleMode is in Inches then 1 for 1 inches.
        private int _iNumberOfDivisions=10; //How many divisions are between every major interval
        private int _DivisionMarkFactor=5; //Determines how high should the small marks showed
        private int _MiddleMarkFactor=3; //Determines how high should be the middle division mark be
        private double _ZoomFactor=1; //Determines the zoom factor by which the scale is displayed
        private double _StartValue=0; //The start value to show in the first major interval mark
        private ScaleMode _ScaleMode; //The current scale mode used
        private bool _bMouseTrackingOn=false; //Determine if the mouse is being tracked or not
        private bool _VerticalNumbers = true; //Determine if the numbers should be rotated 90 degrees

        public event DrawArea.ScaleModeChangedEvent ScaleModeChanged;
        public delegate void ScaleModeChangedEvent(object sender, ScaleModeChangedEventArgs e);

        public event DrawArea.HooverValueEvent  HooverValue;
        public delegate void HooverValueEvent(object sender, HooverValueEventArgs e);

        /// <summary>
        /// Carries the new mode to ScaleModeChanged subscribers. The ScaleMode setter raises it
        /// even when the mode is re-assigned to its current value, which is what ZoomFactor does.
        /// </summary>
        public class ScaleModeChangedEventArgs:System.EventArgs 
         {
            public ScaleMode Mode;
                        
            public ScaleModeChangedEventArgs(ScaleMode Mode)
            {
                this.Mode = Mode;
            } 
        }

        /// <summary>
        /// Carries the mouse position converted to scale units, or -1 when the pointer is outside
        /// the tracked span.
        /// </summary>
        public class HooverValueEventArgs:System.EventArgs 
        {
            public double Value;

            public HooverValueEventArgs(double Value)
            {
                this.Value = Value;
            } 
        }

        public DrawArea()
        {
            InitializeComponent();
            m_GraphicListCollection = new Queue(50);
            m_GraphicListCollectionPosition = -1;
            // graphicsList is still null here, so the first snapshot is a new empty GraphicsList
            // at position 0. CanUndo stays false until a second snapshot exists.
            AddActionToHistory();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtEditbox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtEditbox
            // 
            this.txtEditbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtEditbox.Location = new System.Drawing.Point(26, 94);
            this.txtEditbox.Name = "txtEditbox";
            this.txtEditbox.Size = new System.Drawing.Size(76, 13);
            this.txtEditbox.TabIndex = 0;
            this.txtEditbox.Visible = false;
            this.txtEditbox.Leave += new System.EventHandler(this.txtEditbox_Leave);
            this.txtEditbox.TextChanged += new System.EventHandler(this.txtEditbox_TextChanged);
            this.txtEditbox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEditbox_KeyDown);
            // 
            // DrawArea
            // 
            this.Controls.Add(this.txtEditbox);
            this.Name = "DrawArea";
            this.Click += new System.EventHandler(this.DrawArea_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawArea_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawArea_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DrawArea_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Called when the mouse is moved anywhere on the desktop
        /// Used to determine whetehr the mouse is moving over the control and if so, draw a line across
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        /// 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool PreFilterMessage(ref Message m)
        {
            // While tracking is off, every message passes through untouched. Every branch returns
            // false, so no message is consumed and normal dispatch always continues.
            if (! _bMouseTrackingOn) return false;

            if(m.Msg==0x200) //Windows WM_MOUSEMOVE enum=512 dec
            {
                int iLeft=0;
                int iTop=0;

                //Get out the location of the mouse and the control
                Point mouse=System.Windows.Forms.Control.MousePosition;
                // The client origin (0,0) converted to screen coordinates, so it can be compared
                // with the screen-space cursor position from MousePosition.
                Point point=new Point(iLeft, iTop);
                point=this.PointToScreen(point);

                _bDrawLine=false;

                //Determine if the mouse is on the control
                _bInControl=false;
                HooverValueEventArgs HVE=null;
                if (this.Orientation == Orientation.Horizontal)
                {
                    // Only the axis along the orientation is tested. For example, with origin X
                    // 300, Width 500 and cursor X 420, _bDrawLine is set whatever the cursor's Y,
                    // even above or below the control.
                    _bDrawLine = mouse.X >= point.X && (mouse.X - point.X) <= (this.Width);
                }
                else
                {
                    _bDrawLine = mouse.Y >= point.Y && ((mouse.Y - point.Y) <= (this.Height));
                }


                if (_bDrawLine)
                {
                    //Determine the location of the mouse inside the control

                    iLeft = mouse.X - point.X;
                    iTop = mouse.Y - point.Y;

                    // _bInControl additionally requires the point to lie inside the client
                    // rectangle on both axes.
                    _bInControl=this.ClientRectangle.Contains(new Point(iLeft, iTop));

                    // Stores the offset along the orientation axis as the new mouse position,
                    // keeping the previous one in _iOldMousePosition.
                    ChangeMousePosition(this.Orientation==Orientation.Horizontal ? iLeft : iTop);

                    // Example: iLeft 120 with an Etched border (Start 1) and inches at zoom 1
                    // gives (120 - 1) / 96 * 1, about 1.24 inches.
                    HVE=new HooverValueEventArgs(CalculateValue(_iMousePosition));
                }
                else
                {
                    ChangeMousePosition(-1);

                    // Outside the span the position is -1, so the event reports -1 itself rather
                    // than a converted value; CalculateValue would have given 0.
                    HVE=new HooverValueEventArgs(_iMousePosition);
                }
                
                //force the control to be redrawn, Draw or undraw the track line
                PaintEventArgs pea=null;

                try
                {
                    // OnPaint raises the Paint event. On every tracked mouse move, the whole
                    // surface (background, grid bitmap, objects and track line) is drawn again on
                    // a Graphics from CreateGraphics.
                    pea = new PaintEventArgs(this.CreateGraphics(), this.ClientRectangle);
                    OnPaint(pea);
                }
                finally
                {
                    pea.Graphics.Dispose();
                }

                // HooverValue is raised after the redraw, on every mouse move while tracking,
                // whether the pointer is inside the span or not.
                OnHooverValue(HVE);
            }

            // 674 is WM_NCMOUSELEAVE and 675 is WM_MOUSELEAVE. Either one hides the track line by
            // clearing _bDrawLine and repainting, and leaves the stored mouse position unchanged.
            if(m.Msg==675 || m.Msg==674) //Windows WM_NCMOUSELEAVE  enum=674  dec
            {
                _bDrawLine=false;

                //force the control to be redrawn, Undraw the tracking line
                PaintEventArgs pea=null;

                try
                {
                    pea = new PaintEventArgs(this.CreateGraphics(), this.ClientRectangle);
                    OnPaint(pea);
                }
                finally
                {
                    pea.Graphics.Dispose();
                }
            }

            return false;
        }

        /// <summary>
        /// Calculate a scale value according to a pixel offset from the left corner. Exemple is ScaleMode is set to inch then 
        /// a offset of 96 (if Forcus:1) will equal to a value of 1 inch. 
        /// </summary>
        /// <param name="iOffset"></param>
        /// <returns></returns>
        public double PixelToScaleValue(int iOffset)
        {
            return CalculateValue(iOffset);
        }
        
        /// <summary>
        /// Calculate a pixel position according to a specific scale value.
        /// </summary>
        /// <param name="nScaleValue"></param>
        /// <returns></returns>
        public Int32 ScaleValueToPixel(Double nScaleValue)
        {
           return CalculatePixel(nScaleValue);
        }

        /// <summary>
        /// Empties the history without adding a snapshot. Position -1 with a count of 0 makes
        /// CanUndo and CanRedo both false, and the next AddActionToHistory lands at index 0.
        /// </summary>
        public void NewHistory()
        {
            m_GraphicListCollection.Clear();
            m_GraphicListCollectionPosition = -1;
        }

		#region Properties
		[DefaultValue(typeof(System.Windows.Forms.Border3DStyle),"Etched")]
        [Description("The border style use the Windows.Forms.Border3DStyle type")]
        [Category("Paper")]
        public System.Windows.Forms.Border3DStyle  BorderStyle
        {
            get {return _i3DBorderStyle;}
            // Changing the border also changes Start() and Offset(). These move the pixel where
            // the scale begins and the inset of the track line.
            set {_i3DBorderStyle=value; _Bitmap=null; Invalidate();}
        }

        [Description("Horizontal or vertical layout")]
        [Category("Paper")]
        public Orientation Orientation
        {
            get {return _Orientation;}
            set {_Orientation=value; _Bitmap=null; Invalidate();}
        }
        
        [Description("A value from which the Paper marking should be shown.  Default is zero.")]
        [Category("Paper")]
        public double StartValue
        {
            get {return _StartValue;}
            // The pixel offset is recomputed from the current _Scale. That is why the ScaleMode
            // setter re-assigns StartValue after it changes the scale.
            set {_StartValue=value; _ScaleStartValue=Convert.ToInt32(value*_Scale/_iMajorInterval); _Bitmap=null; Invalidate();}
        }
        
        [Description("The scale to use")]
        [Category("Paper")]
        public ScaleMode ScaleMode
        {
            get {return _ScaleMode;}
            set 
            { 
                // The previous mode is kept because the test below compares the current interval
                // with that mode's default, to tell whether the interval was ever customised.
                ScaleMode PreviousScaleMode=_ScaleMode;
                _ScaleMode=value;
                
                //If the scale hasn't been change by the programmer then reset it's values to default 
                if(this._iMajorInterval==DefaultMajorInterval(PreviousScaleMode))
                {
                    // The interval is untouched, so both values take the new mode's defaults. For
                    // example, going from Inches (interval 1) to Centimetres gives _Scale 38 and
                    // interval 1 at zoom 1.
                    _Scale=DefaultScale(_ScaleMode);
                    _iMajorInterval=DefaultMajorInterval(_ScaleMode);
                }
                else //validate the value actually set by the programmer
                {
                    // A custom interval is kept, and the setter rescales it for the new mode. For
                    // example, interval 2 switched to Centimetres gives _Scale 38 * 2 / 1 = 76.
                    MajorInterval=_iMajorInterval; 
                }

                // Re-assigning StartValue recomputes _ScaleStartValue for the new _Scale and
                // invalidates the grid before the event is raised.
                StartValue=_StartValue;  //also call the OnPaint event

                ScaleModeChangedEventArgs SMCEA=new ScaleModeChangedEventArgs(value); OnScaleModeChanged(SMCEA); //call the scale mod changed
            }
        }
        
        [Description("The value of the major interval.  When displaying inches, 1 is a typical value.  When displaying Points, 36 or 72 might good values.")]
        [Category("Paper")]
        public int MajorInterval
        {
            get {return _iMajorInterval;}
            set 
            { 
                // Zero and negative values are rejected before _Scale is recomputed, which keeps
                // _iMajorInterval nonzero for the divisions in CalculateValue, CalculatePixel and
                // StartValue.
                if (value<=0) throw new Exception("The major interval value cannot be less than one");
                _iMajorInterval=value; 
                // Integer arithmetic scales the mode's default pixel count. Points at zoom 1 with
                // interval 36 gives 96 * 36 / 72 = 48; interval 10 gives 960 / 72 = 13, truncated.
                _Scale=DefaultScale(_ScaleMode) * _iMajorInterval / DefaultMajorInterval(_ScaleMode);
                _Bitmap=null; Invalidate();
            }
        }
        
        [Description("How many divisions should be shown between each major interval")]
        [Category("Paper")]
        public int Divisions
        {
             get {return _iNumberOfDivisions;}
             // At least one division is required because DrawControl divides by the count of
             // remaining divisions.
             set { if (value<=0) throw new Exception("The number of divisions cannot be less than one");_iNumberOfDivisions=value; _Bitmap=null; Invalidate(); }
        }
        
        [Description("The height or width of this control multiplied by the reciprocal of this number will be used to compute the height of the non-middle division marks.")]
        [Category("Paper")]
        public int DivisionMarkFactor
        {
            get {return _DivisionMarkFactor;}
            set 
            {
                if (value<=0) throw new Exception("The Division Mark Factor cannot be less than one");
                _DivisionMarkFactor=value;
                _Bitmap=null; Invalidate();
            }
        }
        
        [Description("The height or width of this control multiplied by the reciprocal of this number will be used to compute the height of the middle division mark.")]
        [Category("Paper")]
        public int MiddleMarkFactor
        {
            get {return _MiddleMarkFactor;}
            set 
            {
                if (value<=0) throw new Exception("The Middle Mark Factor cannot be less than one");
                _MiddleMarkFactor=value;
                _Bitmap=null; Invalidate();
            }
        }
        
        [Description("The value of the current mouse position expressed in unit of the scale set (centimetres, inches, etc.")]
        [Category("Paper")]
        public double ScaleValue
        {
            // Returns 0 when the stored position is -1 (pointer outside), because CalculateValue
            // maps any negative offset to 0.
            get {return CalculateValue(_iMousePosition);}
        }
        
        [Description("TRUE if a line is displayed to track the current position of the mouse and events are generated as the mouse moves.")]
        [Category("Paper")]
        public bool MouseTrackingOn
        {
            get {return _bMouseTrackingOn;}
            set {
                // Assigning the current value returns early, so repeated assignments of true
                // register the filter only once.
                if (value==_bMouseTrackingOn) return; 

                if (value)
                {
                    Application.AddMessageFilter(this);
                }
                else
                {
                    Application.RemoveMessageFilter(this);
                    // Turning tracking off also sets the position to -1, so ScaleValue and
                    // MouseLocation then report the pointer as outside.
                    ChangeMousePosition(-1);
                }

                _bMouseTrackingOn=value; _Bitmap=null; Invalidate();
            }
        }
         
        [Description("The font used to display the division number")]
        public override System.Drawing.Font Font 
        {
            get {return base.Font;} 
            set {base.Font =  value; _Bitmap=null; Invalidate();}
        }
      
        [Description("Return the mouse position as number of pixels from the top or left of the control.  -1 means that the mouse is positioned before or after the control.")]
        [Category("Paper")]
        public int MouseLocation
        {
            get {return _iMousePosition;}
        }

        
        [DefaultValue(typeof(Color), "ControlDarkDark")]
        [Description("The color used to lines and numbers on the Paper")]
        public override Color ForeColor
        {
            get { return  base.ForeColor; }
            set { base.ForeColor =  value; _Bitmap=null; Invalidate();}
        }

        [DefaultValue(typeof(Color), "White")]
        [Description("The color used to paint the background of the Paper")]
        public override Color BackColor
        {
            get {return  base.BackColor; }
            set {base.BackColor =  value; _Bitmap=null; Invalidate();}
        }
       
        [Description("")]
        [Category("Paper")]
        public bool VerticalNumbers
        {
            get { return _VerticalNumbers; }
            set { _VerticalNumbers = value; _Bitmap = null; Invalidate(); }
        }

        [Description("A factor between 0.5 and 2 by which the displayed scale will be zoomed.")]
        [Category("Paper")]
        public double ZoomFactor
        {
            get {return _ZoomFactor;}
            set
            {
                // The accepted range is 0.5 to 5 inclusive. An equal value returns without any
                // side effect.
                if (value<0.5 || value > 5) throw new Exception("Zoom factor can be between 50% and 500%");
                if (_ZoomFactor==value) return;
                _ZoomFactor=value;
                // Re-running the ScaleMode setter recomputes _Scale through DefaultScale, which
                // applies the zoom in both branches. StartValue and ScaleModeChanged then follow
                // as usual.
                ScaleMode=_ScaleMode;
                _Bitmap=null; Invalidate();
            }
        }
        
        [Description("Determines how the Paper markings are displayed")]
        [Category("Paper")]
        public RulerAlignment RulerAlignment
        {
            get {return _RulerAlignment;}
            set 
            {
                // An unchanged alignment skips the bitmap rebuild and the repaint.
                if(_RulerAlignment==value) return;
                _RulerAlignment=value; 
                _Bitmap=null; Invalidate();
            }
        }
        
        public bool ShowGrid
        {
            get {return _ShowGrid;}
            set {_ShowGrid=value; _Bitmap=null; Invalidate();}
        } 
        #endregion
        
 		#region Maths
        private double CalculateValue(int iOffset)
        {
            if (iOffset < 0) 
                return 0; //-1 represent the fact of the mouse being out side the control, viewpoint = model
            // The cast to double makes the division fractional. Example: inches at zoom 1 (_Scale
            // 96, interval 1), Etched border (Start 1), offset 193 gives (193 - 1) / 96 * 1 = 2.0,
            // plus StartValue.
            double nWork=((double) iOffset - Start()) / _Scale * _iMajorInterval;
            return nWork + _StartValue;
        }

        [Description("May not return zero even when a -ve scale number is given as the returned value needs to allow for the border thickness")]
        private int CalculatePixel(Double nScaleValue)
        {
           Double nWork=nScaleValue - _StartValue;
           // Values below StartValue clamp to the first usable pixel instead of going negative.
           if (nWork<0) return Start(); //if less than zero then return the control's start
           // Convert.ToInt32 rounds half to even. For example, 2.5 inches at 96 pixels per inch
           // gives 240, plus Start 1 = 241, the inverse of CalculateValue.
           int iWork=Convert.ToInt32((nWork / _iMajorInterval) *_Scale) ;
           return iWork + Start(); 
        }

        #endregion
        
        #region Drawing

        public void RenderTrackLine(Graphics g)
        {
            // Both flags are needed: leave messages and OnEnter clear _bDrawLine while tracking
            // itself stays on.
            if(_bMouseTrackingOn & _bDrawLine)
            {
                int Offset=this.Offset();

                switch(this.Orientation)
                {
                     case Orientation.Horizontal:
                        // Horizontal: a vertical red line at the mouse X, inset from top and
                        // bottom by the border thickness from Offset.
                        Line(g, _iMousePosition, Offset, _iMousePosition, this.Height-Offset, Color.Red);
                        break;
                    case Orientation.Vertical:
                        Line(g, Offset, _iMousePosition, this.Width-Offset, _iMousePosition, Color.Red);
                        break;
                }
            }
        }

        //Draw the numbers and the marking on the "Paper"
        private void DrawControl(Graphics graphics)
        {

            Graphics g=graphics;
            
            // The grid is rendered once into _Bitmap and reused. Any property setter or resize
            // that sets _Bitmap to null forces a rebuild here on the next paint.
            if (_Bitmap == null)
            {
                // The bitmap gets the control's size at creation, which is why OnResize discards
                // it.
                _Bitmap = new Bitmap(this.Width, this.Height);
                g = Graphics.FromImage(_Bitmap);
                {
                    // With ShowGrid off, the new bitmap stays blank and this paint returns before
                    // the blit below. Later paints find _Bitmap set and draw the blank bitmap
                    // until something clears it again.
                    if (! ShowGrid) { g.Dispose(); return; }
   
                    try
                    {
                        int Step=_Scale;
                        int Start=this.Start();
                        // Using the larger side lets the one loop draw both vertical and
                        // horizontal grid lines out to the far edge of the longer axis.
                        int iMaxLength=this.Width>this.Height ? this.Width : this.Height ;

                        if (this.Orientation == Orientation.Vertical)
                        {
                            System.Diagnostics.Debug.WriteLine("Vert");
                        
                        }
                        //Draw all full length values
                        for (int Counter = Start; Counter <= iMaxLength; Counter=Counter+Step)
                        {
                            int iWork=0;
                            int iScaleValue=Counter + _ScaleStartValue;
                            Step=_Scale;

                            // Example: Start 1, _Scale 96, _ScaleStartValue 10. At Counter 1 the
                            // remainder is 10, so Step becomes 86. The next pass at Counter 87
                            // gives 97 - 1 = 96, a multiple, and from then on each pass steps a
                            // full 96.
                            if ((iScaleValue-Start) % _Scale ==0)  //Remainder of zero
                            {
                                //Draw long line
                                if (_RulerAlignment != RulerAlignment.Middle)
                                {
                                    // Each major mark gets a full-height vertical line and a
                                    // full-width horizontal line at the same offset, except with
                                    // Middle alignment.
                                    Line(g, Counter, 0 , Counter , this.Height, System.Drawing.Color.DarkGray);
                                    Line(g, 0 , Counter , this.Width, Counter, System.Drawing.Color.DarkGray);
                                }
                                                                
                                iWork=_Scale;
         
                            }
                            else
                            {
                                iWork=_Scale -((iScaleValue - Start) % _Scale);
                            }
                            
                            Step=iWork;

                            int iValue=(((iScaleValue - Start) / _Scale )+1) * _iMajorInterval;

                            //Draw the number, displayed on the paper
                            DrawValue(g, iValue, Counter - Start, Step);

                            int iWork2=0;

                            for (int Counter2=0; Counter2 < _iNumberOfDivisions; Counter2++)
                            {
                                // Each division takes the remaining pixels divided by the
                                // remaining divisions, rounded half to even by Math.Round, so
                                // rounding never accumulates. For example, _Scale 96 with 10
                                // divisions gives steps 10,10,10,9,10,9,10,9,10,9, ending exactly
                                // at 96.
                                int iDivision=Convert.ToInt32(Math.Round((double) (_Scale - iWork2) / (_iNumberOfDivisions - Counter2) , 0));
                                iWork2=iWork2 + iDivision;
                                // When the first interval is partial (iWork < _Scale), only
                                // divisions beyond the skipped (_Scale - iWork) pixels are drawn,
                                // shifted back to line up with the scale. For a full interval
                                // every division passes.
                                if (iWork2 >= _Scale-iWork)
                                {
                                    iDivision=iWork2 + Counter - (_Scale-iWork);
                                    // A middle mark exists only for an even count. With 10
                                    // divisions it is the fifth (Counter2 4).
                                    bool bEvenMiddle=_iNumberOfDivisions % 2==0 && Counter2 + 1 ==_iNumberOfDivisions/2;
                                    bool bMiddle= bEvenMiddle;
                                    bool bLast= Counter2 + 1 == _iNumberOfDivisions;
                                    bool bDrawShortLine = bLast && _RulerAlignment == RulerAlignment.Middle;
                                    bool bOtherShortLine = !bEvenMiddle && !bDrawShortLine;
                                          
                                    // Both branches draw the same light-gray mark, so the only
                                    // division left out is the last one under Middle alignment. A
                                    // last division can never also be the middle one, since that
                                    // would need a count of zero.
                                    if(bMiddle)
                                    {
                                        DivisionMark(g, iDivision, 1, System.Drawing.Color.LightGray);
                                    }
                                    else if(bOtherShortLine)
                                    {
                                        DivisionMark(g, iDivision, 1, System.Drawing.Color.LightGray);
                                    }
                                }
                            }
                       }
                       // The border is painted into the cached bitmap on top of the grid, unless
                       // the style is Flat.
                       if (_i3DBorderStyle != System.Windows.Forms.Border3DStyle.Flat) 
                            ControlPaint.DrawBorder3D(g, this.ClientRectangle, this._i3DBorderStyle);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);    
                    }
                    finally
                    {
                        g.Dispose();
                    }
                }
            }

            g=graphics;

            try
            {
                // The cached bitmap is stretched to the client rectangle. The track line is drawn
                // fresh on top of it each paint, so mouse tracking never rebuilds the grid.
                g.DrawImage(_Bitmap, this.ClientRectangle);
                RenderTrackLine(g);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);    
            }
            finally
            {
                GC.Collect(); 
            } 
        }
        
        private void DivisionMark(Graphics g, int iPosition, int iProportion, Color color)
        {
            int iTop=0;
            int iBottom=0;

            {
                // iProportion divides the control's extent. Both calls in DrawControl pass 1,
                // which makes iTop and iLeft 0, so each mark becomes a full-height vertical line
                // and a full-width horizontal line.
                iTop = this.Height - (this.Height / iProportion);
                iBottom = this.Height;

                Line(g, iPosition, iTop, iPosition, iBottom, color);
            }

            {
                int iLeft = this.Width - (this.Width / iProportion);
                int iRigth = this.Width;

                Line(g, iLeft, iPosition, iRigth, iPosition, color);
            }
            
        }

        private void DrawValue(Graphics g, int iValue, int iPosition, int iSpaceAvaillable)
        {
            System.Drawing.StringFormat sF=new System.Drawing.StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            
            if (_VerticalNumbers) sF.FormatFlags = sF.FormatFlags | System.Drawing.StringFormatFlags.DirectionVertical; //Flip Text 90 degree

            System.Drawing.SizeF SizeF=g.MeasureString(iValue.ToString(), this.Font, iSpaceAvaillable, sF);
            sF.Dispose();
            System.Drawing.Point point;
            
            int iLeft=0;
            int iTop=0;

            if (this.Orientation == Orientation.Horizontal)
            {
                 switch(_RulerAlignment)
                {
                    case RulerAlignment.BottomOrRight:
                        iLeft=iPosition + iSpaceAvaillable - (int) SizeF.Width - 2;
                        iTop=2;
                        break;
                    case RulerAlignment.Middle:
                        iLeft=iPosition + iSpaceAvaillable - (int) SizeF.Width / 2 ;
                        iTop= (this.Height-(int)SizeF.Height) / 2 -2;
                        break;
                    case RulerAlignment.TopOrLeft:
                        iLeft=iPosition + iSpaceAvaillable - (int) SizeF.Width - 2;
                        iTop=this.Height - 2 - (int) SizeF.Height;
                        break;
                    default:
                    
                        break;
                }
                point=new System.Drawing.Point(iLeft, iTop);
            }
            else
            {
                switch(_RulerAlignment)
                {
                    case RulerAlignment.BottomOrRight:
                        iLeft=2;
                        iTop=iPosition + iSpaceAvaillable - (int) SizeF.Height - 2;
                        break;
                    case RulerAlignment.Middle:
                        iLeft=(this.Width-(int) SizeF.Width)/2 - 1;
                        iTop=iPosition + iSpaceAvaillable - (int) SizeF.Height / 2;
                        break;
                    case RulerAlignment.TopOrLeft:
                        iLeft=this.Width - 2 - (int) SizeF.Width;
                        iTop=iPosition + iSpaceAvaillable - (int) SizeF.Height - 2;
                        break;
                    default:
                    
                        break;
                }
                point=new System.Drawing.Point(iLeft, iTop);
            }
        }

        private void Line(Graphics g, int x1, int y1, int x2, int y2)
        {
            using (Pen pen = new Pen(this.ForeColor)) g.DrawLine(pen, x1, y1, x2, y2);
        }

        private void Line(Graphics g, int x1, int y1, int x2, int y2, Color color)
        {
            // A new Pen in the given colour is created for each line and disposed by the using
            // statement.
            using (Pen pen = new Pen(color)) g.DrawLine(pen, x1, y1, x2, y2);

        }
       
        #endregion
        
        #region Defaults
        /// <summary>
        /// Pixels per default major interval at 96 dpi, multiplied by the zoom and rounded. For
        /// example, Centimetres at zoom 1.5 gives 38 * 1.5 = 57. A mode not listed uses 100.
        /// </summary>
        private int DefaultScale(ScaleMode iScaleMode)
        {
            //At 96 dpi
            int iReturn=100;
            switch(iScaleMode)
            {
                case ScaleMode.Points:
                    iReturn=96;
                    break;
                case ScaleMode.Pixels:
                    iReturn=100; //1 pixel = 1 pixel
                    break;
                case ScaleMode.Centimetres:
                    iReturn=38;
                    break;
                case ScaleMode.Inches:
                    iReturn=96;
                    break;
                default:
                    break;
            }
            return Convert.ToInt32(iReturn * _ZoomFactor); 
        }
        
        /// <summary>
        /// Units covered by one default major interval for each mode; a mode not listed uses 10.
        /// Together with DefaultScale, Points give 96 pixels per 72 points and Pixels give 100
        /// pixels per 100 units.
        /// </summary>
        private int DefaultMajorInterval(ScaleMode iScaleMode)
        {
            int iReturn=10;
            switch(iScaleMode)
            {
                case ScaleMode.Points:
                    iReturn=72;
                    break;
                case ScaleMode.Pixels:
                    iReturn=100;
                    break;
                case ScaleMode.Centimetres:
                    iReturn=1;
                    break;
                case ScaleMode.Inches:
                    iReturn=1;
                    break;
                default:
                    break;
            }
            return iReturn;
        }
        #endregion
        
        #region Private Stuff
        /// <summary>
        /// Border thickness in pixels, used to inset the track line. Sunken, Bump, Etched and
        /// Raised give 2; RaisedInner, RaisedOuter, SunkenInner and SunkenOuter give 1; Flat,
        /// Adjust and any other style give 0.
        /// </summary>
        private int Offset()
        {
            //Returns the border width depending on the border
            int iReturn=0;
            switch(_i3DBorderStyle)
            {
                case Border3DStyle.Flat:
                    iReturn=0;
                    break;
                case Border3DStyle.Adjust:
                    iReturn=0;
                    break;
                case Border3DStyle.Sunken:
                    iReturn=2;
                    break;
                case Border3DStyle.Bump:
                    iReturn=2;
                    break;
                case Border3DStyle.Etched:
                    iReturn=2;
                    break;
                case Border3DStyle.Raised:
                    iReturn=2;
                    break;
                case Border3DStyle.RaisedInner:
                    iReturn=1;
                    break;
                case Border3DStyle.RaisedOuter:
                    iReturn=1;
                    break;
                case Border3DStyle.SunkenInner:
                    iReturn=1;
                    break;
                case Border3DStyle.SunkenOuter:
                    iReturn=1;
                    break;
                default:
                    iReturn=0;
                    break;
            }
            return iReturn;
        }
        
        /// <summary>
        /// First pixel counted as scale zero by CalculateValue, CalculatePixel and DrawControl.
        /// Sunken, Bump, Etched and Raised give 1 and all others 0; for example, Etched starts at 1
        /// while Offset gives it 2.
        /// </summary>
        private int Start()
        {
            int iReturn=0;
            switch(_i3DBorderStyle)
            {
                case Border3DStyle.Flat:
                    iReturn=0;
                    break;
                case Border3DStyle.Adjust:
                    iReturn=0;
                    break;
                case Border3DStyle.Sunken:
                    iReturn=1;
                    break;
                case Border3DStyle.Bump:
                    iReturn=1;
                    break;
                case Border3DStyle.Etched:
                    iReturn=1;
                    break;
                case Border3DStyle.Raised:
                    iReturn=1;
                    break;
                case Border3DStyle.RaisedInner:
                    iReturn=0;
                    break;
                case Border3DStyle.RaisedOuter:
                    iReturn=0;
                    break;
                case Border3DStyle.SunkenInner:
                    iReturn=0;
                    break;
                case Border3DStyle.SunkenOuter:
                    iReturn=0;
                    break;
                default:
                    iReturn=0;
                    break;
            }
            return iReturn;
        }

        private void ChangeMousePosition(int iNewPosition)
        {
            _iOldMousePosition=_iMousePosition; //Save the old position;
            _iMousePosition=iNewPosition;   //Set the new position
        }
 
        #endregion

        /// <summary>
        /// Must run before any mouse or key input reaches the control, because those handlers index
        /// tools and use graphicsList without a null check. It must also precede SetDirty and the
        /// context menu, which need DocManager and Owner.
        /// </summary>
        public void Initialize(System.Windows.Forms.Form owner, Label.Designer.Manager.DocManager docManager)
        {
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes the control paint itself
            // in one buffered pass, so background, grid and objects appear together without
            // flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.Owner = owner;
            this.DocManager = docManager;

            activeTool = DrawToolType.Pointer;
            // The fresh list is not added to history. The snapshot at position 0 remains the empty
            // list recorded by the constructor.
            graphicsList = new GraphicsList();
            // These handlers connect the list's Clear and History events to the undo history.
            // Every clone that later becomes the current list is given the same two handlers.
            graphicsList.ClearEvent += new System.EventHandler(graphicsList_ClearEvent);
            graphicsList.HistoryEvent +=new EventHandler(graphicsList_HistoryEvent);

            //Lage nye tools
			//[8] PACKDATE
            //[9] PRICE
            //[10] USEBY
            //[11] BATCH
			//[12] PRODREF
			//[13] SUMPRICE
			//[14] Vægt
			//[15] HIDEPRICE
			//[16] PICTURE

			tools = new Tool[17];
            // Each slot is indexed by a DrawToolType value. The handlers' tools[(int)activeTool]
            // therefore needs every tool type that can become active to be below 17 and filled
            // here.
            tools[(int)DrawToolType.Pointer] = new ToolPointer();
            tools[(int)DrawToolType.Text] = new ToolText();
            tools[(int)DrawToolType.Rectangle] = new ToolRectangle();
            tools[(int)DrawToolType.Ellipse] = new ToolEllipse();
            tools[(int)DrawToolType.Line] = new ToolLine();
            tools[(int)DrawToolType.Polygon] = new ToolPolygon();
            tools[(int)DrawToolType.BarCode] = new ToolBarCode();
            tools[(int)DrawToolType.Image] = new ToolImage();
			// Each ToolVar entry gets one of the tag constants and a distinct number from 1 to 9.
			tools[(int)DrawToolType.PackDate] = new ToolVar(PACKDATE, 1);
			tools[(int)DrawToolType.Price] = new ToolVar(PRICE, 2);
			tools[(int)DrawToolType.UseBy] = new ToolVar(USEBY, 3);
			tools[(int)DrawToolType.Serial] = new ToolVar(BATCH, 4);
			tools[(int)DrawToolType.ProdRef] = new ToolVar(PRODREF, 5);
			tools[(int)DrawToolType.SumPrice] = new ToolVar(SUMPRICE, 6);
			tools[(int)DrawToolType.Weight] = new ToolVar(WEIGHT, 7);
			tools[(int)DrawToolType.NotVisiblePrice] = new ToolVar(HIDEPRICE, 8);
			tools[(int)DrawToolType.Picture] = new ToolVar(PICTURE, 9);
		}


		#region Methods
		
		public void SetDirty()
		{
			DocManager.Dirty = true;
		}
		public void DrawNetSelection (System.Drawing.Graphics g)
		{
			if(!this.DrawNetRectangle)
				return;
            // A translation left on the Graphics is cleared so NetRectangle is drawn in control
            // coordinates. This also resets the transform for anything drawn later on g.
            if(g.Transform.OffsetX != 0 | g.Transform.OffsetY != 0)
                g.ResetTransform();
			ControlPaint.DrawFocusRectangle(g, this.NetRectangle, System.Drawing.Color.Black, System.Drawing.Color.Transparent);			
		}
		private void OnContextMenu( System.Windows.Forms.MouseEventArgs e)
		{

			Point point = new Point( e.X, e.Y );
			int count = this.GraphicsList.Count;

			DrawObject selectedObject = null;
			// Objects are hit-tested in list order, and the first one whose HitTest returns 0
			// wins.
			for(int i = 0; i < count; i ++ )
			{
				if( this.GraphicsList[i].HitTest( point ) == 0 )
				{
					selectedObject = this.GraphicsList[i];
					break;
				}
			}

			if( selectedObject != null )
			{
				// Right-clicking an object that is already selected keeps the whole selection. An
				// unselected object replaces it, and empty space clears all selections.
				if( !selectedObject.Selected)
					this.GraphicsList.UnselectAll();
				selectedObject.Selected = true;
			}
			else
			{
				this.GraphicsList.UnselectAll();
			}

			Refresh();
			// Requires the owner form to have a MainMenu whose second top-level item holds the
			// entries reused for the context menu.
			MainMenu mainMenu = this.Owner.Menu;

				MenuItem editMenu = mainMenu.MenuItems[1];

					MenuItem[] items = new MenuItem[ editMenu.MenuItems.Count ];
				
					for(int i = 0; i < editMenu.MenuItems.Count; i ++ )
					{
						items[i] = editMenu.MenuItems[i];
					}
				
				ContextMenu contMenu = new ContextMenu( items );

			// The menu opens at the click point, given in this control's coordinates.
			contMenu.Show( this, point);
			editMenu.MergeMenu( contMenu );
		}
		#endregion
		
		#region Property

		public Form Owner
		{
			get 
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}
		public Label.Designer.Manager.DocManager DocManager
		{
			get
			{
				return this.docManager;
			}
			set
			{
				this.docManager = value;
			}
		}
		public System.Drawing.Rectangle NetRectangle
		{
			get
			{
				return this.netRectangle;
			}
			set
			{
				this.netRectangle = value;
			}
		}
		public bool DrawNetRectangle
		{
			get
			{
				return this.drawNetRectangle;
			}
			set
			{
				this.drawNetRectangle = value;
			}
		}

		/// <summary>
		/// Selects which tools slot the mouse and key handlers forward to.
		/// </summary>
		public DrawToolType ActiveTool
		{
			get
			{
				return this.activeTool;
			}
			set
			{
				this.activeTool = value;
			}
		}
		/// <summary>
		/// Assigning a list here does not attach the Clear and History handlers, which Undo, Redo
		/// and AddActionToHistory attach to each clone they install.
		/// </summary>
		public GraphicsList GraphicsList
		{
			get
			{
				return this.graphicsList;
			}
			set
			{
				this.graphicsList = value;
			}
		}
		public bool CanUndo
		{
			get
			{
				// Position 0 is the oldest snapshot, so undo needs at least one snapshot before
				// the current one.
				return m_GraphicListCollectionPosition > 0;
			}
		}
		public bool CanRedo
		{
			get
			{
				// True only after an Undo, until Redo reaches the tail or a new snapshot trims the
				// later ones.
				return m_GraphicListCollectionPosition < m_GraphicListCollection.Count -1 ;
			}
		}
		#endregion
		#region Events
		private void DrawArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            

            // The surface is filled with plain white, not BackColor. The grid bitmap, the objects
            // and the rubber-band rectangle are then layered on in that order, each covering the
            // earlier ones.
            System.Drawing.SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));
            e.Graphics.FillRectangle(brush, this.ClientRectangle);
			DrawControl(e.Graphics);
			// graphicsList is null until Initialize, so a paint before it shows only the
			// background and the grid.
			if(graphicsList != null)
				graphicsList.Draw( e.Graphics);
            
			DrawNetSelection(e.Graphics);
            currentGraphics = e.Graphics;
            brush.Dispose();
		}


        private void DrawArea_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Recorded for every button, so MouseUp can time how long a left press lasted.
            startClick = System.DateTime.Now;

            // A left double-click goes to the active tool's OnDoubleClick with null arguments, a
            // single left press to OnMouseDown, and a right press opens the context menu.
            if (e.Button == MouseButtons.Left & e.Clicks == 2) tools[(int)activeTool].OnDoubleClick(this, null);
            else if (e.Button == MouseButtons.Left) tools[(int)activeTool].OnMouseDown(this, e);
            else if (e.Button == MouseButtons.Right) OnContextMenu(e);
        }

		private void DrawArea_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            

            // Moves with the left button or no button reach the tool, so tools see hovering as
            // well as dragging. Other buttons only restore the default cursor.
            if(e.Button == MouseButtons.Left || e.Button == MouseButtons.None)
				tools[(int)activeTool].OnMouseMove(this, e);
			else
				Cursor = Cursors.Default;
		}

		private void DrawArea_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
                tools[(int)activeTool].OnMouseUp(this, e);

                // A left press shorter than 300 ms adds no snapshot, so plain clicks do not fill
                // the history. For example, a drag released after 450 ms records one.
                if ((System.DateTime.Now - startClick) > new System.TimeSpan(0, 0, 0, 0, 300) ) AddActionToHistory();
                   
                Debug.WriteLine("HistoryCount: " + m_GraphicListCollection.Count + " Counter: " + m_GraphicListCollectionPosition);

			}
		}

		private void DrawArea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            // Return acts as a double-click on the active tool only while the edit box is hidden.
            // When the box is shown, its own KeyDown handler takes Return.
            if (e.KeyCode == Keys.Return && !txtEditbox.Visible)
            {
                this.tools[(int)activeTool].OnDoubleClick(this, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                new csUtil().logwriter("DrawArea_KeyDown DEL hitted!");
                graphicsList.DeleteSelection(false);
                SetDirty();
                Refresh();
            }
        }



        private void setText(DrawObject o, string t)
        {
            o.Text = t;
        }
        #endregion

        #region Undo
        public void Undo()
        {
            // The queue is copied to an array so a snapshot can be read by its position.
            object[] objarr = m_GraphicListCollection.ToArray();


            // Position 0 is the oldest snapshot, and undo cannot go past it.
            if (m_GraphicListCollectionPosition >= 1)
            {
                // Set index back by one
                GraphicsList gl = (GraphicsList)((GraphicsList)objarr[--m_GraphicListCollectionPosition]).Clone();
                // The current list becomes a clone of the stored snapshot rather than the queued
                // object itself. It gets the same event handlers, so its History and Clear events
                // still reach this control.
                gl.ClearEvent += new EventHandler(graphicsList_ClearEvent);
                gl.HistoryEvent +=new EventHandler(graphicsList_HistoryEvent);
                this.graphicsList = gl;
                Refresh();

                Debug.WriteLine("HistoryCount: " + m_GraphicListCollection.Count + " Counter: " + m_GraphicListCollectionPosition);

            }
        }
        public void Redo()
        {
            object[] objarr = m_GraphicListCollection.ToArray();
            // GetUpperBound(0) equals Count - 1, so this is the same test as CanRedo.
            if (m_GraphicListCollectionPosition < objarr.GetUpperBound(0))
            {
                // The next snapshot is cloned and installed the same way Undo does it.
                GraphicsList gl = (GraphicsList)((GraphicsList)objarr[++m_GraphicListCollectionPosition]).Clone();
                gl.ClearEvent += new EventHandler(graphicsList_ClearEvent);
                gl.HistoryEvent += new EventHandler(graphicsList_HistoryEvent);
                this.graphicsList = gl;
                Refresh();

                Debug.WriteLine("HistoryCount: " + m_GraphicListCollection.Count + " Counter: " + m_GraphicListCollectionPosition);

            }
        }
        #endregion 

        #region Copy and paste
        public void Copy()
        {
            // The clipboard is cleared before CopyToClipBoard fills it from this surface.
            csOptions.ClearClipboard(); GraphicsList.CopyToClipBoard(this);
        }
        public void Paste()
        {
            GraphicsList.UnselectAll();
            DrawObject o;
            // Each clipboard object is added to the list and left selected, so the pasted objects
            // become the only selection.
            for (int i = 0; i < csOptions.Clipcontent.Count; i++)
            {
                o = (DrawObject)csOptions.Clipcontent[i];
                o.Selected = true;
                GraphicsList.Add(o);
            }
            // After the paste, the clipboard is cleared and refilled through CopyToClipBoard, so a
            // second Paste works from that new content.
            csOptions.ClearClipboard(); GraphicsList.CopyToClipBoard(this);
            // Setting Capture gives this control the mouse capture.
            Capture = true;
            Refresh(); SetDirty();
        }
        public void Cut()
        {
            csOptions.ClearClipboard(); GraphicsList.CopyToClipBoard(this);
            // The copy happens before the selection is deleted, so the copied content is taken
            // while the objects are still in the list.
            graphicsList.DeleteSelection(false);                                Capture = true;
            Refresh(); SetDirty();
        }
        #endregion

        #region Alignment

        public void TileLeft()
        {
            graphicsList.SetTileLeft(this);
        }

        public void TileTop()
        {
            graphicsList.SetTileTop(this);
        }

        #endregion

        public void setAreaGraphics(System.Drawing.Graphics gr)
        {
            // Draws only the list's objects on a caller-supplied Graphics, without the background,
            // grid, track line or rubber band.
            graphicsList.Draw(gr);
        }

        private void ContextMenu_Popup(object sender, System.EventArgs e)
        {
            Debug.WriteLine("Popup");
        }

		#region History
        /// <summary>
        /// A Clear on the list restarts the history: the queue is emptied, and graphicsList as it
        /// stands at that moment becomes snapshot 0.
        /// </summary>
        private void graphicsList_ClearEvent(object sender, EventArgs e)
        {
            m_GraphicListCollection.Clear();
            m_GraphicListCollectionPosition = -1;
            AddActionToHistory();
        }

        private void graphicsList_HistoryEvent(object sender, EventArgs e)
        {
            // The snapshot is always of graphicsList, the current list, not of the sender that
            // raised the event.
            AddActionToHistory();
        }
        public void AddActionToHistory()
        {
            // Before Initialize, graphicsList is null and an empty list is recorded instead.
            // Otherwise a clone is stored rather than the live list.
            GraphicsList gl = graphicsList == null ? new GraphicsList() : (GraphicsList)this.graphicsList.Clone();
            gl.ClearEvent += new EventHandler(graphicsList_ClearEvent);
            gl.HistoryEvent += new EventHandler(graphicsList_HistoryEvent);
            // After an undo, the redo steps past the position are dropped; the snapshot is then
            // appended at the tail of the queue, and the position advances by one.
            if (m_GraphicListCollectionPosition < m_GraphicListCollection.Count - 1)
                m_GraphicListCollection = new Queue(new ArrayList(m_GraphicListCollection).GetRange(0, m_GraphicListCollectionPosition + 1));
            // Example: 3 snapshots at position 2 become 4 at position 3. After two undos (position
            // 1 of 4), the kept range holds indices 0 and 1, and the new snapshot becomes index 2.
            m_GraphicListCollection.Enqueue(gl);
            m_GraphicListCollectionPosition++;
        }
        #endregion
        
        #region ControlEvents

 	    protected override void OnResize(EventArgs   e) 
 	    {
            base.OnResize(e);
		    // The grid bitmap was created at the old size, so it is discarded and rebuilt at the
		    // new size on the next paint.
		    _Bitmap=null;
		    this.Invalidate();
	    }

	    public override void Refresh()
	    {
            base.Refresh();
		    // base.Refresh paints synchronously; the extra Invalidate queues one more paint after
		    // it.
		    this.Invalidate();
	    }

 	    protected override void OnHandleDestroyed(EventArgs   e) 
 	    {
 		    base.OnHandleDestroyed(e);
		    try
		    {
			    // Any exception from removing the filter during teardown is ignored.
			    if(_bMouseTrackingOn) Application.RemoveMessageFilter(this);
		    }
		    catch
		    {
		    }
	    }

        protected void OnHooverValue(HooverValueEventArgs e) 
 	    {
            if (HooverValue!=null) HooverValue(this, e);
	    }

         protected void OnScaleModeChanged(ScaleModeChangedEventArgs e) 
 	    {
            if (ScaleModeChanged!=null) ScaleModeChanged(this, e);
	    }

        protected override void OnEnter(EventArgs   e) 
 	    {
 		    base.OnEnter(e);
		    // Entering the control hides the track line until the next tracked mouse move sets
		    // _bDrawLine again.
		    _bDrawLine=false;
		    Invalidate();
	    }

	    protected override void OnLeave(EventArgs   e) 
 	    {
 		    base.OnLeave(e);
		    Invalidate();
	    }

        #endregion

        #region Textbox
        public void showEditBox(DrawObject o)
        {
            // The box is laid over the object's rectangle, 2 pixels in from its left, with the
            // object's text and font, and all of the text selected. currentEditingTextObject is
            // set last and tells leaveEditing where to write.
            txtEditbox.Height = o.Rectangle.Height;
            txtEditbox.Width = o.Rectangle.Width;
            txtEditbox.Top = o.Rectangle.Top;
            txtEditbox.Left = o.Rectangle.Left + 2;
            txtEditbox.Text = o.Text;
            txtEditbox.Visible = true;
            txtEditbox.Enabled = true;
            txtEditbox.BackColor = Color.Gainsboro;
            txtEditbox.Font = o.TextFont;
            txtEditbox.BringToFront();
            txtEditbox.Focus();
            txtEditbox.SelectAll();
            currentEditingTextObject = o;
        }

        private void txtEditbox_Leave(object sender, System.EventArgs e)
        {
        }

        private void leaveEditing()
        {
            try
            {
                new csUtil().logwriter("DrawArea.txtEditbox_Leave, leaving!");
                if (currentEditingTextObject != null)
                {
                    // The "<useby>#" test runs first, so text containing both tags goes only
                    // through use-by validation. Text with neither tag is stored as typed.
                    if (txtEditbox.Text.Contains("<useby>#")) currentEditingTextObject.Text = new csValidinput().validUsebyinput(txtEditbox.Text);
                    else if (txtEditbox.Text.Contains("<price>#")) currentEditingTextObject.Text = new csValidinput().validPriceinput(txtEditbox.Text);
                    else currentEditingTextObject.Text = txtEditbox.Text;
                    SetDirty();
                    // A committed edit marks the document dirty and records a history snapshot.
                    AddActionToHistory();
                }
           }
           catch (Exception ec)
            {
                // Any failure during the commit is logged, and the box is hidden either way.
                new csUtil().logwriter(ec, "DrawArea.txtEditbox_Leave");
                txtEditbox.Visible = false;
            }
            txtEditbox.Visible = false;
            Refresh();
            // Under Mono the hidden box stays the surface's active control and would take the
            // focus back from the surface; disabled, it cannot.
            txtEditbox.Enabled = false;
            // Focus returns to the surface so its KeyDown handler receives Return and Delete
            // again.
            Focus();
        }
        private void txtEditbox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Return in the box commits the edit; other keys are left to the TextBox.
            if (e.KeyCode == Keys.Return)
                leaveEditing();
        }

        private void txtEditbox_TextChanged(object sender, System.EventArgs e)
        {
           
        }

        private void DrawArea_Click(object sender, EventArgs e)
        {
            // A click anywhere on the surface while the box is shown commits the edit first.
            if (txtEditbox.Visible) leaveEditing();
        }        
        #endregion Textbox

        }
}
