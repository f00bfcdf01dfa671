/*
 * Finds free space on a rendered snapshot of the graph, so that an object of a given size can be
 * placed near a start point. CreateBitmap draws the graph into a white 24-bit bitmap and sets the
 * inclusive search limits. FindRoom then calls Initialize and, in FindNewPosition mode,
 * FindNewPosition. That method grows a box around candidate points with SearchOn and counts
 * non-white pixels on the box edges, storing each candidate in _data. The closest candidate with
 * the fewest hits wins, and FindRoom converts its centre back into an anchor point and direction.
 */
#region File (UTF-8) BOM test
#pragma warning disable 1587
#pragma warning restore 1587
#endregion // File (UTF-8) BOM test

namespace CalroVex.CommonComponents.Graph {
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Interfaces;

    using Point=System.Drawing.Point;

    internal class SpaceFinder : IDisposable {
        #region " Constants "

        /// <summary>
        /// White is treated as empty space: CreateBitmap fills the bitmap with white before
        /// drawing, and IsBackgroundColor compares each pixel against these components.
        /// </summary>
        private static readonly Byte BackgroundColorR = Color.White.R;
        private static readonly Byte BackgroundColorB = Color.White.B;
        private static readonly Byte BackgroundColorG = Color.White.G;

        /// <summary>
        /// Search order used by TrySearchList. Odd codes are the eight neighbouring points: 1 up, 3
        /// up-right, 5 right, 7 down-right, 9 down, 11 down-left, 13 left, 15 up-left. Even codes
        /// step along one side of the ring. Each list holds every code from 1 to 16 once and starts
        /// with its preferred direction, here 7 for right and down.
        /// </summary>
        private static readonly Int32[] RightDownSearchList = new Int32[] {
            7,5,9,3,11,1,13,15,
            6,8,4,10,2,12,16,14
        };

        /// <summary>
        /// Starts with 5, the point straight to the right.
        /// </summary>
        private static readonly Int32[] RightCenterYSearchList = new Int32[] {
            5,3,7,1,9,15,11,13,
            4,6,2,8,16,10,14,12
        };

        /// <summary>
        /// Starts with 3, the point up and to the right.
        /// </summary>
        private static readonly Int32[] RightUpSearchList = new Int32[] {
            3,1,5,15,7,13,9,11,
            2,4,16,6,14,8,12,10
        };

        /// <summary>
        /// Starts with 9, the point straight below.
        /// </summary>
        private static readonly Int32[] CenterXDownSearchList = new Int32[] {
            9,7,11,5,13,3,15,1,
            8,10,6,12,4,14,2,16
        };

        /// <summary>
        /// Starts with 1, the point straight above. Unlike the other lists, its first eight entries
        /// mix odd point codes with even side scans.
        /// </summary>
        private static readonly Int32[] CenterXCenterYSearchList = new Int32[] {
            1,9,3,15,2,16,5,7,
            11,8,10,13,4,6,12,14
        };

        /// <summary>
        /// Also starts with 1, then favours the upper diagonals 3 and 15.
        /// </summary>
        private static readonly Int32[] CenterXUpSearchList = new Int32[] {
            1,3,15,5,13,7,11,9,
            2,16,4,14,6,12,8,10
        };

        /// <summary>
        /// Starts with 11, the point down and to the left.
        /// </summary>
        private static readonly Int32[] LeftDownSearchList = new Int32[] {
            11,9,13,7,15,5,1,3,
            10,12,8,14,6,16,4,2
        };

        /// <summary>
        /// Starts with 13, the point straight to the left.
        /// </summary>
        private static readonly Int32[] LeftCenterYSearchList = new Int32[] {
            13,15,11,1,9,3,7,5,
            14,12,16,10,2,8,4,6
        };

        /// <summary>
        /// Starts with 15, the point up and to the left.
        /// </summary>
        private static readonly Int32[] LeftUpSearchList = new Int32[] {
            15,1,13,3,11,5,9,7,
            16,14,2,12,4,10,6,8
        };

        #endregion // Constants

        #region " Data Members "

        readonly MainGraph _mainGraph;

        /// <summary>
        /// Offscreen render of the graph, built once by CreateBitmap and reused by every later
        /// search until Dispose.
        /// </summary>
        private Bitmap _bitmap;

        /// <summary>
        /// Object size rounded up to whole pixels by Initialize.
        /// </summary>
        private Size _objectSize;

        private XDirection _xDirection;
        private YDirection _yDirection;
        /// <summary>
        /// Start point rounded and clamped to the limits. It is the reference for the candidate
        /// distances and for the direction reported by FindRoom.
        /// </summary>
        private Point _position;

        /// <summary>
        /// Working centre of the object. After FindNewPosition it holds the chosen centre.
        /// </summary>
        private Int32 _xPosition;
        private Int32 _yPosition;

        /// <summary>
        /// Lowest hit count seen so far. Zero means a fully empty box was found.
        /// </summary>
        private Int32 _minHits;

        /// <summary>
        /// Inclusive pixel bounds of the search area, set only by CreateBitmap from the main graph
        /// rectangle (Right - 1 and Bottom - 1).
        /// </summary>
        private Int32 _lowerXLimit;
        private Int32 _upperXLimit;
        private Int32 _lowerYLimit;
        private Int32 _upperYLimit;

        /// <summary>
        /// One entry per completed SearchOn call, holding the box centre and hit count.
        /// FindNewPosition picks its result from these entries.
        /// </summary>
        private List<SpaceData> _data = new List<SpaceData>();

        private Boolean _alreadyDisposed;

        #endregion

        public SpaceFinder(MainGraph mainGraph) {
            this._mainGraph = mainGraph;
        }

        /// <summary>
        /// The bitmap is created first because Initialize clamps against limits that only
        /// CreateBitmap sets. In any mode other than FindNewPosition, the start point is only
        /// clamped and centred, then converted back to an anchor.
        /// </summary>
        public PointF FindRoom(FindRoomMode findSpaceMode, PointF referencePosition, PointF startPosition, SizeF size, XDirection xDirectionPreferred, YDirection yDirectionPreferred, out XDirection xDirectionResult, out YDirection yDirectionResult) {

            this.CreateBitmap();
            this.Initialize(startPosition, size, xDirectionPreferred, yDirectionPreferred);

            if (findSpaceMode == FindRoomMode.FindNewPosition) {
                this.FindNewPosition();
            }

            Int32 xPositionFinal = this._xPosition;
            Int32 yPositionFinal = this._yPosition;

            XDirection xDirection;
            // The direction is taken from where the final centre lies relative to the start point,
            // with a quarter-size dead zone. Example: width 80 and start X 100 give Right for X >
            // 120, Left for X < 80, and Center otherwise.
            if (xPositionFinal > this._position.X + (this._objectSize.Width / 4)) {
                xDirection = XDirection.Right;
            }
            else if (xPositionFinal < this._position.X - (this._objectSize.Width / 4)) {
                xDirection = XDirection.Left;
            }
            else {
                xDirection = XDirection.Center;
            }


            YDirection yDirection;
            if (yPositionFinal > this._position.Y + (this._objectSize.Height / 4)) {
                yDirection = YDirection.Down;
            }
            else if (yPositionFinal < this._position.Y - (this._objectSize.Height / 4)) {
                yDirection = YDirection.Up;
            }
            else {
                yDirection = YDirection.Center;
            }

            xDirectionResult = xDirection;
            yDirectionResult = yDirection;

            // This undoes the centring. A Right result with centre X 130 and width 80 returns X
            // 90, so the returned point is the anchor on the side the object extends from.
            if (xDirection == XDirection.Right) {
                xPositionFinal -= this._objectSize.Width / 2;
            }
            else if (xDirection == XDirection.Left) {
                xPositionFinal += this._objectSize.Width / 2;
            }

            if (yDirection == YDirection.Up) {
                yPositionFinal += this._objectSize.Height / 2;
            }
            else if (yDirection == YDirection.Down) {
                yPositionFinal -= this._objectSize.Height / 2;
            }

            return new PointF(xPositionFinal, yPositionFinal);
        }

        private void Initialize(PointF startPosition, SizeF size, XDirection xDirectionPreferred, YDirection yDirectionPreferred) {
            // Rounding up makes a fractional size, such as 40.2 by 10.5, reserve 41 by 11 pixels.
            this._objectSize = new Size((Int32)Math.Ceiling(size.Width), (Int32)Math.Ceiling(size.Height));
            this._xDirection = xDirectionPreferred;
            this._yDirection = yDirectionPreferred;
            // The start point is clamped before centring so that _position always lies inside the
            // search area.
            this._position = new Point(this.LimitXWithin((Int32)Math.Round(startPosition.X)), this.LimitYWithin((Int32)Math.Round(startPosition.Y)));
            this._xPosition = this._position.X;
            this._yPosition = this._position.Y;

            // Moves from the anchor to the object's centre using the preferred directions. Because
            // that can leave the area again, the centre is clamped once more below.
            this.AdjustPositionToCenter(ref this._xPosition, xDirectionPreferred, ref this._yPosition, yDirectionPreferred);

            this._xPosition = this.LimitXWithin(this._xPosition);
            this._yPosition = this.LimitYWithin(this._yPosition);
        }

        /// <summary>
        /// Static helper doing the same anchor-to-centre shift as AdjustPositionToCenter, without
        /// clamping. Example: position (100, 50), size 80 by 20, Right and Up give (140, 40). The
        /// position is truncated rather than rounded.
        /// </summary>
        public static PointF GetCenter(PointF position, SizeF size, XDirection xDirection, YDirection yDirection) {
            Int32 xPosition = (Int32)position.X;
            Int32 yPosition = (Int32)position.Y;
            Int32 xSize = (Int32)Math.Ceiling(size.Width);
            Int32 ySize = (Int32)Math.Ceiling(size.Height);

            if (xDirection == XDirection.Right) {
                xPosition += xSize / 2;
            }
            else if (xDirection == XDirection.Left) {
                xPosition -= xSize / 2;
            }

            if (yDirection == YDirection.Down) {
                yPosition += ySize / 2;
            }
            else if (yDirection == YDirection.Up) {
                yPosition -= ySize / 2;
            }

            return new PointF(xPosition, yPosition);
        }

        /// <summary>
        /// Measures text on a Graphics built from the cached bitmap. On the first call, this
        /// triggers the full offscreen render in CreateBitmap.
        /// </summary>
        internal SizeF GetTextSize(String text, FontSettings fontSettings, BorderSettings borderSettings, out SizeF borderSize) {
            this.CreateBitmap();

            using (Font font = fontSettings.GetFont()) {
                using (Graphics g = Graphics.FromImage(this._bitmap)) {
                    borderSize = Border.GetBorderSize(g, borderSettings, 1);
                    return g.MeasureString(text, font);
                }
            }
        }

        /// <summary>
        /// Right and Down add half the size, Left and Up subtract it, and Center leaves that axis
        /// unchanged. Integer division drops an odd pixel: a width of 41 shifts by 20.
        /// </summary>
        private void AdjustPositionToCenter(
            ref int xPositionToAdjust,
            XDirection xDirectionPreferred,
            ref int yPositionToAdjust,
            YDirection yDirectionPreferred) {
            if (xDirectionPreferred == XDirection.Right) {
                xPositionToAdjust = xPositionToAdjust + (this._objectSize.Width / 2);
            }
            else if (xDirectionPreferred == XDirection.Left) {
                xPositionToAdjust = xPositionToAdjust - (this._objectSize.Width / 2);
            }

            if (yDirectionPreferred == YDirection.Up) {
                yPositionToAdjust = yPositionToAdjust - (this._objectSize.Height / 2);
            }
            else if (yDirectionPreferred == YDirection.Down) {
                yPositionToAdjust = yPositionToAdjust + (this._objectSize.Height / 2);
            }
        }

        private void FindNewPosition() {
            // A large starting value, so that the first real hit count becomes the minimum.
            this._minHits = 32000;
            this._data = new List<SpaceData>();

            // Searches at the centre itself first. If that box has no hits, the ring search is
            // skipped. If it has hits, SearchOn returns the input point, so the ring search is
            // centred on the unchanged position.
            if (!this.SearchOn(this._xPosition, this._yPosition, this._objectSize.Width, this._objectSize.Height, out this._xPosition, out this._yPosition)) {
                // Ring distances as fractions of the object size. For a width of 80, points are
                // tried 40, 60, 80 and then 120 pixels away.
                Double[] searchAreaMultiplier = new Double[] { 0.5, 0.75, 1, 1.5 };
                Int32[] searchList = SpaceFinder.MakeSearchList(this._xDirection, this._yDirection);
                Int32 xCentre = this._xPosition;
                Int32 yCentre = this._yPosition;

                for (Int32 i=0; i<searchAreaMultiplier.Length; i++) {
                    this.TrySearchList(searchList, xCentre, yCentre, (Int32)Math.Ceiling(this._objectSize.Width * searchAreaMultiplier[i]), (Int32)Math.Ceiling(this._objectSize.Height * searchAreaMultiplier[i]), this._objectSize.Width, this._objectSize.Height, out this._xPosition, out this._yPosition);
                    // The break happens only after a whole ring, so every point of that ring is
                    // still recorded in _data.
                    if (this._minHits == 0) {
                        break;
                    }
                }
                // The out values of TrySearchList are replaced here. Among all recorded boxes with
                // the lowest hit count, the one whose centre is closest to _position, by
                // straight-line distance, becomes the result.
                Int32 index = -1;
                Double minDistance = Double.MaxValue;
                // If no space found, then select the object with the least hits
                for (Int32 i=0; i<this._data.Count; i++) {
                    if (this._data[i].HitCount == this._minHits) {
                        Double deltaX = Math.Abs((Single)this._position.X - (Single)this._data[i].Center.X);
                        Double deltaY = Math.Abs((Single)this._position.Y - (Single)this._data[i].Center.Y);
                        Double distance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                        if (distance < minDistance) {
                            minDistance = distance;
                            index = i;
                        }
                    }
                }

                if (index >= 0) {
                    this._xPosition = this._data[index].Center.X;
                    this._yPosition = this._data[index].Center.Y;
                }
            }
        }

        /// <summary>
        /// State of one box edge. Scan means the edge is still growing freely. Block means it
        /// stopped at drawn content or because the box is wide enough. Limit means it was clamped
        /// to the search area.
        /// </summary>
        private enum SearchFlags {
            Scan,
            Block,
            Limit
        }

        /// <summary>
        /// Grows a box outward from the point one pixel per edge per loop until both dimensions are
        /// large enough. It then records the box centre and hit count in _data. It returns true
        /// only for zero hits, and in that case it writes the centre to the out values; otherwise
        /// they keep the input point.
        /// </summary>
        private Boolean SearchOn(Int32 xValue, Int32 yValue, Int32 xSize, Int32 ySize, out Int32 xOut, out Int32 yOut) {
            Boolean continueX = false;
            Boolean continueY = false;
            Boolean found = false;
            SearchFlags lowerLeftXFlag = SearchFlags.Scan;
            SearchFlags lowerLeftYFlag = SearchFlags.Scan;
            SearchFlags upperRightXFlag = SearchFlags.Scan;
            SearchFlags upperRightYFlag = SearchFlags.Scan;
            Boolean enoughSpaceX = false;
            Boolean enoughSpaceY = false;
            Int32 hitCount = 0;

            // Four extra pixels are required on each axis, so a 40-pixel-wide object needs a span
            // greater than 44.
            xSize += 4;
            ySize += 4;

            xOut = xValue;
            yOut = yValue;

            // If the search point is outside the search area
            if (xValue < this._lowerXLimit || xValue > this._upperXLimit || yValue < this._lowerYLimit || yValue > this._upperYLimit) {
                return false;
            }

            Int32 lowerLeftX = xValue;
            Int32 upperRightX = xValue;
            Int32 lowerLeftY = yValue;
            Int32 upperRightY = yValue;

            // If the object cannot fit on an axis, the box spans the whole area on that axis and
            // the loop is skipped. The result has zero hits and counts as found. This check also
            // ensures that edges stopped at both limits always give enough span, which lets the
            // loop end.
            if (xSize > this._upperXLimit - this._lowerXLimit) {
                lowerLeftX = this._lowerXLimit;
                upperRightX = this._upperXLimit;
                found = true;
            }

            if (ySize > this._upperYLimit - this._lowerYLimit) {
                lowerLeftY = this._lowerYLimit;
                upperRightY = this._upperYLimit;
                found = true;
            }

            // Lock the bitmap
            System.Drawing.Imaging.BitmapData bitmapData = this._bitmap.LockBits(
                new Rectangle(0, 0, this._bitmap.Width, this._bitmap.Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly, this._bitmap.PixelFormat);
            // Rows can be padded, so each row is addressed through the stride rather than width
            // times three.
            Int32 stride = bitmapData.Stride;
            IntPtr scan0 = bitmapData.Scan0;

            // In screen coordinates, lowerLeftY grows downward and upperRightY grows upward, so
            // lowerLeftY is the larger value.
            while (!found) {
                if (AllowExpand(lowerLeftYFlag, continueY, enoughSpaceY)) {
                    lowerLeftY++;
                }
                if (AllowExpand(lowerLeftXFlag, continueX, enoughSpaceX)) {
                    lowerLeftX--;
                }
                if (AllowExpand(upperRightYFlag, continueY, enoughSpaceY)) {
                    upperRightY--;
                }
                if (AllowExpand(upperRightXFlag, continueX, enoughSpaceX)) {
                    upperRightX++;
                }

                // Edges that passed a limit are pulled back onto it and marked Limit before any
                // pixels are read.
                lowerLeftX = CheckBlockLowerLeftX(lowerLeftX, ref lowerLeftXFlag);
                lowerLeftY = CheckBloLowerLeftY(lowerLeftY, ref lowerLeftYFlag);
                upperRightX = CheckBlockUpperRightX(upperRightX, ref upperRightXFlag);
                upperRightY = CheckBlockUpperRightY(upperRightY, ref upperRightYFlag);

                // Each edge scans only the pixels strictly between the two perpendicular edges, so
                // corners are not counted. When an edge first meets content, the hits counted so
                // far are dropped and that edge steps back one pixel.
                lowerLeftYFlag = CheckBottomEdge(lowerLeftYFlag, continueY, enoughSpaceY, scan0, stride, lowerLeftX, upperRightX, ref lowerLeftY, ref hitCount);

                lowerLeftXFlag = CheckLeftEdge(lowerLeftXFlag, continueX, enoughSpaceX, upperRightY, lowerLeftY, scan0, stride, ref lowerLeftX, ref hitCount);

                upperRightYFlag = CheckTopEdge(upperRightYFlag, continueY, enoughSpaceY, scan0, stride, upperRightX, lowerLeftX, ref upperRightY, ref hitCount);

                upperRightXFlag = CheckRightEdge(upperRightXFlag, continueX, enoughSpaceX, lowerLeftY, upperRightY, scan0, stride, ref upperRightX, ref hitCount);

                // Once an axis is wide enough, both of its edges are frozen as Block, and growth
                // on that axis stops.
                enoughSpaceX = CheckEnoughSpaceX(xSize, upperRightX, lowerLeftX, enoughSpaceX, ref lowerLeftXFlag, ref upperRightXFlag);
                enoughSpaceY = CheckEnoughSpaceY(ySize, lowerLeftY, upperRightY, enoughSpaceY, ref lowerLeftYFlag, ref upperRightYFlag);

                // When both edges on an axis have stopped short of the needed size, the axis
                // switches to continue mode. Blocked edges then push on through content, and their
                // hits now stay in hitCount.
                if (lowerLeftXFlag != SearchFlags.Scan && upperRightXFlag != SearchFlags.Scan && !enoughSpaceX) {
                    continueX = true;
                }

                if (lowerLeftYFlag != SearchFlags.Scan && upperRightYFlag != SearchFlags.Scan && !enoughSpaceY) {
                    continueY = true;
                }

                if (enoughSpaceX && enoughSpaceY) {
                    found = true;
                }
            }

            // Unlock the bitmap
            this._bitmap.UnlockBits(bitmapData);

            // The box midpoint is the candidate centre. Example: x from 60 to 110 gives 85.
            Int32 xFinal = lowerLeftX + (upperRightX - lowerLeftX) / 2;
            Int32 yFinal = lowerLeftY + (upperRightY - lowerLeftY) / 2;

            this._data.Add(new SpaceData(new Point(xFinal, yFinal), hitCount));

            // Only a box that never had to push through content reports zero hits and counts as a
            // success.
            if (hitCount == 0) {
                this._minHits = hitCount;
                xOut = xFinal;
                yOut = yFinal;
                return true;
            }
            else {
                this._minHits = Math.Min(this._minHits, hitCount);
                return false;
            }
        }

        /// <summary>
        /// The span is lowerLeftY minus upperRightY because the lower edge has the larger Y. The
        /// foundY value passed in is kept once it is true.
        /// </summary>
        private static Boolean CheckEnoughSpaceY(Int32 ySize, Int32 lowerLeftY, Int32 upperRightY, Boolean foundY, ref SearchFlags lowerLeftYFlag, ref SearchFlags upperRightYFlag) {
            if (((lowerLeftY - upperRightY) + 1) > ySize) {
                foundY = true;
                lowerLeftYFlag = SearchFlags.Block;
                upperRightYFlag = SearchFlags.Block;
            }

            return foundY;
        }

        /// <summary>
        /// Needs one pixel more than xSize. With xSize 44, edges at 10 and 53 give 44 pixels and
        /// fail, while 10 and 54 pass.
        /// </summary>
        private static Boolean CheckEnoughSpaceX(Int32 xSize, Int32 upperRightX, Int32 lowerLeftX, Boolean foundX, ref SearchFlags lowerLeftXFlag, ref SearchFlags upperRightXFlag) {
            if (((upperRightX - lowerLeftX) + 1) > xSize) {
                foundX = true;
                lowerLeftXFlag = SearchFlags.Block;
                upperRightXFlag = SearchFlags.Block;
            }

            return foundX;
        }

        /// <summary>
        /// Reads the column at upperRightX between the top and bottom edges, and counts every
        /// non-white pixel as a hit.
        /// </summary>
        private unsafe static SearchFlags CheckRightEdge(SearchFlags upperRightXFlag, Boolean continueX, Boolean foundX, Int32 lowerLeftY, Int32 upperRightY, IntPtr scan0, Int32 stride, ref Int32 upperRightX, ref Int32 hitCount) {
            if (AllowExpand(upperRightXFlag, continueX, foundX)) {
                for (Int32 i = lowerLeftY - 1; i > upperRightY; i--) {
                    Byte* row = (Byte*)scan0 + (i * stride);
                    if (!IsBackgroundColor(row, upperRightX)) {
                        hitCount++;
                    }
                }
                if (FirstBlock(upperRightXFlag, hitCount)) {
                    upperRightXFlag = SearchFlags.Block;
                    hitCount = 0;
                    upperRightX--;
                }
            }
            return upperRightXFlag;
        }


        /// <summary>
        /// Reads the row at upperRightY between the left and right edges. When it first blocks, the
        /// edge moves back down by one.
        /// </summary>
        private unsafe static SearchFlags CheckTopEdge(SearchFlags upperRightYFlag, Boolean continueY, Boolean foundY, IntPtr scan0, Int32 stride, Int32 upperRightX, Int32 lowerLeftX, ref Int32 upperRightY, ref Int32 hitCount) {
            if (AllowExpand(upperRightYFlag, continueY, foundY)) {
                Byte* row = (Byte*)scan0 + (upperRightY * stride);
                for (Int32 j = upperRightX - 1; j > lowerLeftX; j--) {
                    if (!IsBackgroundColor(row, j)) {
                        hitCount++;
                    }
                }
                if (FirstBlock(upperRightYFlag, hitCount)) {
                    upperRightYFlag = SearchFlags.Block;
                    hitCount = 0;
                    upperRightY++;
                }
            }
            return upperRightYFlag;
        }

        /// <summary>
        /// Reads the column at lowerLeftX. When it first blocks, the edge moves one pixel back to
        /// the right.
        /// </summary>
        private unsafe static SearchFlags CheckLeftEdge(SearchFlags lowerLeftXFlag, Boolean continueX, Boolean foundX, Int32 upperRightY, Int32 lowerLeftY, IntPtr scan0, Int32 stride, ref Int32 lowerLeftX, ref Int32 hitCount) {
            if (AllowExpand(lowerLeftXFlag, continueX, foundX)) {
                for (Int32 i = upperRightY + 1; i < lowerLeftY; i++) {
                    Byte* row = (Byte*)scan0 + (i * stride);
                    if (!IsBackgroundColor(row, lowerLeftX)) {
                        hitCount++;
                    }
                }
                if (FirstBlock(lowerLeftXFlag, hitCount)) {
                    lowerLeftXFlag = SearchFlags.Block;
                    hitCount = 0;
                    lowerLeftX++;
                }
            }
            return lowerLeftXFlag;
        }

        /// <summary>
        /// Reads the row at lowerLeftY. When it first blocks, the edge moves back up by one.
        /// </summary>
        private unsafe static SearchFlags CheckBottomEdge(SearchFlags lowerLeftYFlag, Boolean continueY, Boolean foundY, IntPtr scan0, Int32 stride, Int32 lowerLeftX, Int32 upperRightX, ref Int32 lowerLeftY, ref Int32 hitCount) {
            if (AllowExpand(lowerLeftYFlag, continueY, foundY)) {
                Byte* row = (Byte*)scan0 + (lowerLeftY * stride);
                for (Int32 j = lowerLeftX + 1; j < upperRightX; j++) {
                    if (!IsBackgroundColor(row, j)) {
                        hitCount++;
                    }
                }
                if (FirstBlock(lowerLeftYFlag, hitCount)) {
                    lowerLeftYFlag = SearchFlags.Block;
                    hitCount = 0;
                    lowerLeftY--;
                }
            }
            return lowerLeftYFlag;
        }

        /// <summary>
        /// The top edge is clamped at the lower Y limit, which is the smallest row allowed.
        /// </summary>
        private Int32 CheckBlockUpperRightY(Int32 upperRightY, ref SearchFlags upperRightYFlag) {
            if (upperRightY < this._lowerYLimit) {
                upperRightY = this._lowerYLimit;
                upperRightYFlag = SearchFlags.Limit;
            }

            return upperRightY;
        }

        private Int32 CheckBlockUpperRightX(Int32 upperRightX, ref SearchFlags upperRightXFlag) {
            if (upperRightX > this._upperXLimit) {
                upperRightX = this._upperXLimit;
                upperRightXFlag = SearchFlags.Limit;
            }

            return upperRightX;
        }

        /// <summary>
        /// Unlike the upper-right checks, the lower-left checks mark Limit when the edge lands
        /// exactly on the limit, not only when it passes it.
        /// </summary>
        private Int32 CheckBloLowerLeftY(Int32 lowerLeftY, ref SearchFlags lowerLeftYFlag) {
            if (lowerLeftY >= this._upperYLimit) {
                lowerLeftY = this._upperYLimit;
                lowerLeftYFlag = SearchFlags.Limit;
            }

            return lowerLeftY;
        }

        private Int32 CheckBlockLowerLeftX(Int32 lowerLeftX, ref SearchFlags lowerLeftXFlag) {
            if (lowerLeftX <= this._lowerXLimit) {
                lowerLeftX = this._lowerXLimit;
                lowerLeftXFlag = SearchFlags.Limit;
            }

            return lowerLeftX;
        }

        /// <summary>
        /// A Scan edge always grows. A Block edge grows only in continue mode and only while its
        /// axis lacks space. A Limit edge never grows again.
        /// </summary>
        private static Boolean AllowExpand(SearchFlags flags, Boolean allowExpand, Boolean found) {
            return flags == SearchFlags.Scan || (allowExpand && !found && flags != SearchFlags.Limit);
        }

        /// <summary>
        /// True only the first time an edge that is still scanning sees any hits.
        /// </summary>
        private static Boolean FirstBlock(SearchFlags flags, Int32 hitCount) {
            return flags == SearchFlags.Scan && hitCount > 0;
        }

        /// <summary>
        /// A 24bpp row stores three bytes per pixel in blue, green, red order. Pixel 5 therefore
        /// starts at byte 15, with red at byte 17.
        /// </summary>
        private unsafe static Boolean IsBackgroundColor(Byte* row, int index) {
            Int32 column = index * 3;
            return (row[column + 2] == BackgroundColorR && row[column + 1] == BackgroundColorG && row[column] == BackgroundColorB);
        }

        /// <summary>
        /// Any direction value not listed falls back to the Down list of the same X column, or to
        /// RightDownSearchList for an unknown X direction.
        /// </summary>
        private static Int32[] MakeSearchList(XDirection xDirection, YDirection yDirection) {

            switch (xDirection) {
                case XDirection.Right:
                    switch (yDirection) {
                        case YDirection.Down:
                            return SpaceFinder.RightDownSearchList;
                        case YDirection.Center:
                            return SpaceFinder.RightCenterYSearchList;
                        case YDirection.Up:
                            return SpaceFinder.RightUpSearchList;
                        default:
                            return SpaceFinder.RightDownSearchList;
                    }
                case XDirection.Center:
                    switch (yDirection) {
                        case YDirection.Down:
                            return SpaceFinder.CenterXDownSearchList;
                        case YDirection.Center:
                            return SpaceFinder.CenterXCenterYSearchList;
                        case YDirection.Up:
                            return SpaceFinder.CenterXUpSearchList;
                        default:
                            return SpaceFinder.CenterXDownSearchList;
                    }
                case XDirection.Left:
                    switch (yDirection) {
                        case YDirection.Down:
                            return SpaceFinder.LeftDownSearchList;
                        case YDirection.Center:
                            return SpaceFinder.LeftCenterYSearchList;
                        case YDirection.Up:
                            return SpaceFinder.LeftUpSearchList;
                        default:
                            return SpaceFinder.LeftDownSearchList;
                    }
                default:
                    return SpaceFinder.RightDownSearchList;
            }
        }

        /// <summary>
        /// Tries all 16 codes at one ring distance in list order. Every SearchOn call records its
        /// own candidate in _data. The out values end up holding only the last search's result.
        /// </summary>
        private void TrySearchList(Int32[] searchList, Int32 xPositionStart, Int32 yPositionStart, Int32 xOffset, Int32 yOffset, Int32 xSize, Int32 ySize, out Int32 xPositionFinal, out Int32 yPositionFinal) {
            xPositionFinal = -1;
            yPositionFinal = -1;
            for (Int32 i = 0; i < searchList.Length; i++) {
                Int32 xSearchPositionTry = xPositionStart;
                Int32 ySearchPositionTry = yPositionStart;

                // Odd codes search a single neighbouring point, offset by the ring distance on one
                // or both axes.
                if (searchList[i] % 2 == 1) {
                    switch (searchList[i]) {
                        case 1:
                            ySearchPositionTry = yPositionStart - yOffset;
                            break;
                        case 3:
                            xSearchPositionTry = xPositionStart + xOffset;
                            ySearchPositionTry = yPositionStart - yOffset;
                            break;
                        case 5:
                            xSearchPositionTry = xPositionStart + xOffset;
                            break;
                        case 7:
                            xSearchPositionTry = xPositionStart + xOffset;
                            ySearchPositionTry = yPositionStart + yOffset;
                            break;
                        case 9:
                            ySearchPositionTry = yPositionStart + yOffset;
                            break;
                        case 11:
                            xSearchPositionTry = xPositionStart - xOffset;
                            ySearchPositionTry = yPositionStart + yOffset;
                            break;
                        case 13:
                            xSearchPositionTry = xPositionStart - xOffset;
                            break;
                        case 15:
                            xSearchPositionTry = xPositionStart - xOffset;
                            ySearchPositionTry = yPositionStart - yOffset;
                            break;
                    }
                    this.SearchOn(xSearchPositionTry, ySearchPositionTry, xSize, ySize, out xPositionFinal, out yPositionFinal);
                }
                else {
                    // Even codes search several points along one side of the ring, starting from
                    // the centre line. A direction of 1 moves right or down, and -1 moves left or
                    // up.
                    switch (searchList[i]) {
                        case 2:
                            ySearchPositionTry = yPositionStart - yOffset;
                            this.SearchOnMidX(xPositionStart, ySearchPositionTry, xOffset, 1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 4:
                            xSearchPositionTry = xPositionStart + xOffset;
                            this.SearchOnMidY(xSearchPositionTry, yPositionStart, yOffset, -1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 6:
                            xSearchPositionTry = xPositionStart + xOffset;
                            this.SearchOnMidY(xSearchPositionTry, yPositionStart, yOffset, 1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 8:
                            ySearchPositionTry = yPositionStart + yOffset;
                            this.SearchOnMidX(xPositionStart, ySearchPositionTry, xOffset, 1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 10:
                            ySearchPositionTry = yPositionStart + yOffset;
                            this.SearchOnMidX(xPositionStart, ySearchPositionTry, xOffset, -1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 12:
                            xSearchPositionTry = xPositionStart - xOffset;
                            this.SearchOnMidY(xSearchPositionTry, yPositionStart, yOffset, 1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 14:
                            xSearchPositionTry = xPositionStart - xOffset;
                            this.SearchOnMidY(xSearchPositionTry, yPositionStart, yOffset, -1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                        case 16:
                            ySearchPositionTry = yPositionStart - yOffset;
                            this.SearchOnMidX(xPositionStart, ySearchPositionTry, xOffset, -1, xSize, ySize, out xPositionFinal, out yPositionFinal);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the offset into 50-pixel steps. With xOffset 120, there are 2 scans 60 pixels
        /// apart, at +60 and +120. With xOffset 40 there are no full steps, so only the midpoint at
        /// +20 is tried.
        /// </summary>
        private void SearchOnMidX(Int32 xPositionStart, Int32 yStart, Int32 xOffset, Int32 direction, Int32 xSize, Int32 ySize, out Int32 xPositionFinal, out Int32 yPositionFinal) {
            xPositionFinal = 0;
            yPositionFinal = 0;
            Int32 scans = (Int32)Math.Floor(xOffset / (Single)50);
            if (scans > 0) {
                Int32 pixelsPerScan = xOffset / scans;
                for (Int32 j = 0; j < scans; j++) {
                    Int32 xs = xPositionStart + (pixelsPerScan * (j + 1)) * direction;
                    this.SearchOn(xs, yStart, xSize, ySize, out xPositionFinal, out yPositionFinal);
                }
            }
            else {
                Int32 xs = xPositionStart + (xOffset / 2) * direction;
                this.SearchOn(xs, yStart, xSize, ySize, out xPositionFinal, out yPositionFinal);
            }
        }

        /// <summary>
        /// Same stepping as SearchOnMidX, but along Y at a fixed X.
        /// </summary>
        private void SearchOnMidY(Int32 xStart, Int32 yPositionStart, Int32 yOffset, Int32 direction, Int32 xSize, Int32 ySize, out Int32 xPositionFinal, out Int32 yPositionFinal) {
            xPositionFinal = 0;
            yPositionFinal = 0;
            Int32 scans = (Int32)Math.Floor(yOffset / (Single)50);
            if (scans > 0) {
                Int32 pixelsPerScan = yOffset / scans;
                for (Int32 j = 0; j < scans; j++) {
                    Int32 ys = yPositionStart + (pixelsPerScan * (j + 1)) * direction;
                    this.SearchOn(xStart, ys, xSize, ySize, out xPositionFinal, out yPositionFinal);
                }
            }
            else {
                Int32 ys = yPositionStart + (yOffset / 2) * direction;
                this.SearchOn(xStart, ys, xSize, ySize, out xPositionFinal, out yPositionFinal);
            }
        }

        /// <summary>
        /// Runs only while no bitmap exists, so the snapshot and the limits reflect the graph as it
        /// was on the first call.
        /// </summary>
        private void CreateBitmap() {
            if (this._bitmap == null) {
                Int32 width = this._mainGraph.ParentControl.GraphRectangle.Width;
                Int32 height = this._mainGraph.ParentControl.GraphRectangle.Height;

                RectangleF graphRectangle = this._mainGraph.GraphRectangle;
                // The upper limits are inclusive pixel indexes, one less than Right and Bottom.
                this._lowerXLimit = (Int32)graphRectangle.Left;
                this._lowerYLimit = (Int32)graphRectangle.Top;
                this._upperXLimit = (Int32)graphRectangle.Right - 1;
                this._upperYLimit = (Int32)graphRectangle.Bottom - 1;

                this._bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                this._mainGraph.ParentControl.Resolution.SetBitmapResolution(this._bitmap);

                RectangleF drawRectangle = new RectangleF(new PointF(0, 0), new SizeF(width, height));
                Rectangle bitmapRectangle = new Rectangle(new Point(0, 0), new Size(width, height));
                using (Graphics g = Graphics.FromImage(this._bitmap)) {
                    // Prepare graphics
                    GraphObjectsEnabled exclude = new GraphObjectsEnabled();
                    // Starts with every drawing part enabled, then switches off parts such as
                    // cursors, gridlines, selection handles, backgrounds and shading for this
                    // render.
                    exclude.EnableAll();
                    exclude.Set(DrawingPart.Cursors, false);
                    exclude.Set(DrawingPart.Gridlines, false);
                    exclude.Set(DrawingPart.SelectionHandles, false);
                    exclude.Set(DrawingPart.ActiveAxes, false);
                    exclude.Set(DrawingPart.FullColor, false);
                    exclude.Set(DrawingPart.Background, false);
                    exclude.Set(DrawingPart.ObjectBackground, false);
                    exclude.Set(DrawingPart.UseObjectsMoving, false);
                    exclude.Set(DrawingPart.Shading, false);
                    exclude.Set(DrawingPart.MakeDeferredAnnotationsVisible, false);
                    // Scroll bars are also switched off when the parent control does not draw
                    // them, so the snapshot matches what the control shows.
                    if (!this._mainGraph.ParentControl.WhatToDraw.Enabled(DrawingPart.AxisScrollBars)) {
                        exclude.Set(DrawingPart.AxisScrollBars, false);
                    }
                    this._mainGraph.DisplayObject.OnDisplaySettingsChanged();

                    this._mainGraph.CacheTextFromUiThread(g, exclude);
                    // The white fill comes before drawing, so any pixel left white is treated as
                    // free space.
                    g.FillRectangle(Brushes.White, bitmapRectangle);

                    MainGraphDisplay mainGraphDisplay = this._mainGraph.DisplayObject as MainGraphDisplay;
                    if (mainGraphDisplay != null) {
                        // StopDraw is forced to No for this render and restored in a finally
                        // block, even if drawing throws.
                        StopDrawState previousStopDrawState = this._mainGraph.StopDraw;
                        try {
                            this._mainGraph.StopDraw = StopDrawState.No;
                            mainGraphDisplay.Draw(g, drawRectangle, bitmapRectangle, exclude, exclude, this._bitmap, MainGraphDisplay.BackgroundMaxDrawCount, true);
                        }
                        finally {
                            this._mainGraph.StopDraw = previousStopDrawState;
                        }
                    }
                    // OnDisplaySettingsChanged is called again after the offscreen draw, so the
                    // display object is notified both before and after it.
                    this._mainGraph.DisplayObject.OnDisplaySettingsChanged();
                }
            }
        }

        private Int32 LimitXWithin(Int32 positionToLimit) {
            return SpaceFinder.LimitWithin(positionToLimit, this._lowerXLimit, this._upperXLimit);
        }

        private Int32 LimitYWithin(Int32 positionToLimit) {
            return SpaceFinder.LimitWithin(positionToLimit, this._lowerYLimit, this._upperYLimit);
        }

        /// <summary>
        /// Clamps into the inclusive range from min to max. With min 0 and max 99, -5 becomes 0 and
        /// 120 becomes 99.
        /// </summary>
        private static Int32 LimitWithin(Int32 position, Int32 min, Int32 max) {
            if (position < min) {
                return min;
            }
            if (position > max) {
                return max;
            }
            return position;
        }


        #region Dispose Pattern Method Implementations

        /// <summary>
        /// Non virtual method to call virtual dispose
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual dispose method
        /// </summary>
        /// <param name="isDisposing">true: Internal to class call
        /// false: Called via finalization</param>
        public void Dispose(Boolean isDisposing) {
            // If class already disposed -> exit
            if (this._alreadyDisposed) {
                // A second call does nothing, so Dispose can be called more than once.
                return;
            }

            // This class is being explicitly disposed from an external source
            if (isDisposing) {
                // The bitmap is released only on an explicit dispose.
                this.DisposeBitmap();
            }

            // tell class it is already disposed
            this._alreadyDisposed = true;
        }

        private void DisposeBitmap() {
            if (this._bitmap != null) {
                // The field is set to null after disposing, so DisposeBitmap does not release the
                // same bitmap twice.
                this._bitmap.Dispose();
                this._bitmap = null;
            }
        }

        #endregion

        /// <summary>
        /// A candidate box from one SearchOn call: its centre and the number of non-white pixels
        /// met while growing it. ToString formats both values.
        /// </summary>
        private class SpaceData {
            public SpaceData(Point center, Int32 hitCount) {
                this.Center = center;
                this.HitCount = hitCount;
            }

            public Point Center { get; private set; }
            public Int32 HitCount { get; private set; }

            public override string ToString() {
                return "Center=" + this.Center.ToString() + ", HitCount=" + this.HitCount.ToString();
            }
        }
    }
}
