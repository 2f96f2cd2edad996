namespace KNTabControl {
    public class KnTabBtn {
        #region  member
        /// <summary>
        /// Starts false, so a new button is unselected until IsSelect is set.
        /// </summary>
        private bool isSelect = false;

        /// <summary>
        /// Starts true, so a new button is visible by default.
        /// </summary>
        private bool visible = true;

        #endregion

        #region  attribute

        public string Name { get; set; }

        public string Text { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// X, Y, Width and Height together give the hit area that VerfyEnter tests.
        /// </summary>
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool IsSelect {
            get { return isSelect; }
            set { isSelect = value; }
        }

        public bool Visible {
            get { return visible; }
            set { visible = value; }
        }

        public System.Drawing.Font useFont { get; set; }

        #endregion
               

        /// <summary>
        /// Rectangle.Contains counts the left and top edges but not the right and bottom, so with
        /// X=10 and Width=20, x=10 is a hit and x=30 is not; a zero Width or Height never hits, and
        /// Visible is not checked.
        /// </summary>
        public bool VerfyEnter(System.Drawing.Point p) {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(X, Y, Width, Height);
            if (rect.Contains(p)) {
                return true;
            } else {
                return false;
            }

        }
    }
}
