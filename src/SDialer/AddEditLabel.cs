#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SDialer
{
    /// <summary>
    /// Класс AddEditLabel: Label с возможностью редактирования через общий элемент Edit
    /// </summary>
	public class AddEditLabel : System.Windows.Forms.Control
	{
        #region Public event handlers

        /// <summary>
        /// Событие перерисовки
        /// </summary>
        public event PaintEventHandler labelPaint;

        /// <summary>
        /// Событие срабатывает когда на Label устанавливается фокус
        /// </summary>
        public event System.EventHandler Activated;

        /// <summary>
        /// Событие срабатывает когда Label теряет фокус ввода
        /// </summary>
        public event System.EventHandler Deactivated;

        #endregion

        #region Private fields

        /// <summary>
        /// Тип границы в незфокусированном состоянии
        /// </summary>
        private BorderStyle borderStyle = BorderStyle.None;

        /// <summary>
        /// Цвет границ Edit при незфокусированном состоянии.
        /// У Borderstyle.FixedSingle - цвет линии
        /// У Borderstyle.Fixed3D - цвет рамки
        /// Не используется у BorderStyle.None
        /// </summary>
		private System.Drawing.Color borderColor = System.Drawing.Color.Brown;

        /// <summary>
        /// Цвет текста, отображаемого когда Label пустой.
        /// </summary>
		private System.Drawing.Color emptyTextColor;

        /// <summary>
        /// Цвет текста Label, когда он находится на сфокусированной Label. 
        /// </summary>
		private System.Drawing.Color focusedTextColor = System.Drawing.Color.Black;

        /// <summary>
        /// Цвет фона Label, когда он находится на сфокусированной Label.
        /// </summary>
		private System.Drawing.Color focusedBkgColor = System.Drawing.Color.White;

        /// <summary>
        /// Выравнивание отображаемого текста 
        /// </summary>
        private ContentAlignment textAlignment = ContentAlignment.TopLeft;

        /// <summary>
        /// Линия внизу Label, отображаемая в несфокусированном состоянии
        /// вместо рамки.
        /// </summary>
        private bool underlined = false;

        /// <summary>
        /// Редактируемость Label
        /// </summary>
        private bool editable = false;

        /// <summary>
        /// Static and read by Edit.OnGotFocus: when true, the soft input panel is shown each time
        /// the editor gets focus, for every label.
        /// </summary>
        public static bool blSIPShow = true;

        /// <summary>
        /// Текст, отображаемый когда Label пустой. 
        /// </summary>
		private string emptyText = "";

        /// <summary>
        /// Class object: TextBox element - статическое значение выбранное при редактировании в одном из полей Label
        /// </summary>
        private static Edit Editor = new Edit();

        /// <summary>
        /// Class object: Editor context menu - статическое значение для выбранного вида меню редактирования
        /// </summary>
        private static Menu CopyPastMenu = new Menu();

        /// <summary>
        /// Связанный контрол для перехвата фокуса
        /// </summary>
        public Control LinkedControl = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Инициализирует нова экземпляр класса AddEditLabel
        /// </summary>
		public AddEditLabel()
		{
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Editor is static and shared by every label, so it is only taken out of this label,
        /// not disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Editor.Parent == this)
            {
                Editor.Parent = null;
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Properties

        //
        // Управление текстом
        //
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // OnPaint draws the text itself, so every change must invalidate.
                base.Text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Editor is shared by every label, so ReturnEnable and ToUpperFLetter set on one label
        /// apply to all of them.
        /// </summary>
        public bool ReturnEnable
        {
            get { return Editor.returnEnable; }
            set { Editor.returnEnable = value; }
        }

        public bool ToUpperFLetter
        {
            get { return Editor.toUpperFirst; }
            set { Editor.toUpperFirst = value; }
        }

        //
        // Видимость
        //
        public string EmptyText
        {
            get { return emptyText; }
            set
            {
                emptyText = value;
                Invalidate();
            }
        }


        //
        // Отображение и цвета
        //
        public Color EmptyTextColor
        {
            get { return this.emptyTextColor; }
            set
            {
                this.emptyTextColor = value;
                this.Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return this.borderColor; }
            set
            {
                this.borderColor = value;
                Invalidate();
            }
        }

        public Color FocusudTextColor
        {
            get { return this.focusedTextColor; }
            set
            {
                this.focusedTextColor = value;
                Invalidate();
            }
        }


        public Color FocusedBkgColor
        {
            get { return this.focusedBkgColor; }
            set
            {
                this.focusedBkgColor = value;
                Invalidate();
            }
        }

        public BorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        public ContentAlignment TextAlign
        {
            get { return this.textAlignment; }
            set { this.textAlignment = value; Invalidate(); }
        }

        public bool Underlined
        {
            get { return this.underlined; }
            set { this.underlined = value; Invalidate(); }
        }
        /// <summary>
        /// Редактируемый тип Label
        /// </summary>
        public bool Editable
        {
            get { return this.editable; }
            // No repaint here: editable only decides what SetFocus does on the next tap or Enter.
            set { this.editable = value; }
        }
        #endregion

        #region Overriden Events

        /// <summary>
        /// Перерисовка
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;

            // Brushes for painting
            Pen borderPen = new Pen(borderColor);
            // Every branch below assigns textBrush, so it is never null when disposed after
            // drawing.
            SolidBrush textBrush = null;    
            SolidBrush focusedBrush = new SolidBrush(focusedBkgColor);

            // Font for Empty text
            Font emptyTextFont = new Font("Tahoma", 8F, FontStyle.Italic);
            SolidBrush emptyBrush = new SolidBrush(emptyTextColor);

            SizeF sz;

            // The empty test uses GetDisplayedText, not Text, so a subclass can show the hint even
            // when Text is set.
            string str = GetDisplayedText();

            // Бэкграунд
            //
            if (this.Focused)
            {
                textBrush = new SolidBrush(this.focusedTextColor);
                // While focused only the background is filled; border and underline are not drawn.
                g.FillRectangle(focusedBrush, this.ClientRectangle);
            }
            else
            {
                // The underline takes precedence over BorderStyle when unfocused.
                if (underlined)
                {
                    g.DrawLine(borderPen, 0, Height - 1, Width - 1, Height - 1);
                    textBrush = new SolidBrush(this.ForeColor);
                }
                else
                {
                    // FixedSingle uses Width - 1 and Height - 1 so the right and bottom lines fall
                    // inside the control. Fixed3D passes the full ClientRectangle, which puts
                    // those edges at x = Width and y = Height, outside the client area, so only
                    // the top and left edges show.
                    if (BorderStyle == BorderStyle.FixedSingle)
                        g.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
                    else if (BorderStyle == BorderStyle.Fixed3D)
                        g.DrawRectangle(borderPen, ClientRectangle);

                    textBrush = new SolidBrush(this.ForeColor);
                }
            }
 
			// Текст
			//
			if(str.Length == 0)
			{
				// The hint ignores TextAlign and focus: always italic Tahoma 8, emptyTextColor,
				// centred, 3 px from the top. Width 100 and hint width 40 give x = 30.
				sz = g.MeasureString (emptyText, emptyTextFont);
                g.DrawString(emptyText, emptyTextFont, emptyBrush, (Width - sz.Width) / 2, 3);
			}
			else
			{
				sz = g.MeasureString (str, Font);
				
                // Only the three top alignments draw non-empty text; any other value draws none.
                switch (this.textAlignment)
                {
                    case ContentAlignment.TopCenter:
                        // Width 120 and text width 50 give x = 35.
                        g.DrawString(str, Font, textBrush, (this.Width - sz.Width) / 2, 3);
                        break;
                    case ContentAlignment.TopLeft:
                        // TopLeft draws into a rectangle inset 3 px on each side, so long text
                        // wraps. The other cases draw at a point and do not wrap.
                        Rectangle rect = this.ClientRectangle;
                        rect.Inflate(-3, -3);
                        g.DrawString(str, Font, textBrush, rect );
                        break;
                    case ContentAlignment.TopRight:
                        // Leaves a 1 px margin on the right.
                        g.DrawString(str, Font, textBrush, this.Width - sz.Width - 1, 3);
                        break;
                }
			}

            emptyBrush.Dispose();
            emptyTextFont.Dispose();
			borderPen.Dispose();
			textBrush.Dispose();
			focusedBrush.Dispose();
			
			// Raised after the label's own drawing, so handlers paint on top of it.
			if(labelPaint != null)
				labelPaint(this, pe);

			base.OnPaint (pe);
        }


		/// <summary>
		/// OnResize event
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			// Text and border positions depend on Width and Height, so the whole control is
			// repainted.
			this.Invalidate();
		}

        /// <summary>
        /// OnKeyDown event
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyDown handlers of this label only run while the shared editor is hosted in it.
            if (Editor.Parent == this)
                base.OnKeyDown(e);
        }

        /// <summary>
        /// OnKeyPress event
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Enter key
            if (e.KeyChar == '\r')
                SetFocus();

            // Enter has already been routed to SetFocus, the same as a tap; KeyPress handlers
            // still receive it.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// OnMouseDown event
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Runs after base, so MouseDown handlers see the label before the editor opens.
            SetFocus();
        }

        /// <summary>
        /// Обработчик события OnGotFocus контрола
        /// делает текущий контрол активным
        /// </summary>
		protected override void OnGotFocus(System.EventArgs e)
		{
            // One static menu serves all labels. Owner points it at the focused label, so Copy,
            // Cut and Paste act on that label's Text.
            CopyPastMenu.Owner = this;
            this.ContextMenu = CopyPastMenu;

			base.OnGotFocus(e);

			if(Activated != null)
				Activated(this, e);

            Invalidate();
		}

        /// <summary>
        /// Обработчик события OnLostFocus контрола.
        /// - деативирует контрол
        /// - скрывает элемент Editor.
        /// </summary>
		protected override void OnLostFocus(System.EventArgs e)
		{
            // With Owner cleared, menu clicks after focus has left do nothing.
            CopyPastMenu.Owner = null;
            this.ContextMenu = null;

			base.OnLostFocus(e);

			if(Deactivated != null)
				Deactivated(this, e);

			Invalidate();
		}
        #endregion

        #region Linked events

        /// <summary>
        /// Установка фокуса: открытие Editor либо передача фокуса LinkedControl
        /// </summary>
        protected virtual void SetFocus()
        {
            // An editable label needs two taps: the first only focuses it, the second opens the
            // editor. A non-editable label passes focus to LinkedControl, or does nothing when
            // that is null.
            if (editable == true)
            {
                if (base.Focused)
                {
                    // The shared editor is moved into this label and sized to fill it.
                    // Edit.OnTextChanged writes every change back to this label's Text while it is
                    // the parent.
                    Editor.Parent = this;
                    Editor.Font = this.Font;
                    Editor.Text = this.Text;
                    Editor.Width = this.Width;
                    Editor.Height = this.Height;
                    Editor.Show();
                    // Edit.OnGotFocus then raises this label's Activated event with the label as
                    // sender.
                    Editor.Focus();
                }
                else
                    base.Focus();
            }
            else
            {
                if (LinkedControl != null)
                    LinkedControl.Focus();
            }
        }

        /// <summary>
        /// Команда - скопировать
        /// </summary>
        protected virtual void mnCopy_Click()
        {
            OpenNETCF.Windows.Forms.Clipboard.SetText(this.Text);
        }

        /// <summary>
        /// Команда - вырезать
        /// </summary>
        protected virtual void mnCut_Click()
        {
            OpenNETCF.Windows.Forms.Clipboard.SetText(this.Text);
            // The label's menu works on its whole text, not a selection.
            this.Text = "";
        }

        /// <summary>
        /// Команда - вставить
        /// </summary>
        protected virtual void mnPast_Click()
        {
            // Paste replaces the whole text; with no text on the clipboard, nothing changes.
            if (OpenNETCF.Windows.Forms.Clipboard.ContainsText())
                this.Text = OpenNETCF.Windows.Forms.Clipboard.GetText();
        }
        #endregion

        #region Linked methods

        /// <summary>
        /// Virtual function. Определяет какую информацию 
        /// выводить при запуске метода OnPaint
        /// </summary>
        protected virtual string GetDisplayedText()
        {
            // Returning an empty string makes OnPaint show the EmptyText hint instead.
            return this.Text;
        }
        #endregion

        #region Edit

        /// <summary>
        /// Класс Edit - элемент инкапсулирующий механизм Edit
        /// </summary>
        private class Edit : TextBox
        {
            #region Private fields

            /// <summary>
            /// Контекст-меню для элемента TextBox
            /// </summary>
            private ContextMenu mnCopyPast;

            /// <summary>
            /// Пункт контекст-меню - скопировать
            /// </summary>
            private MenuItem mnCopy;

            /// <summary>
            /// Пункт контекст-меню - вырезать
            /// </summary>
            private MenuItem mnCut;

            /// <summary>
            /// Пункт контекст-меню - вставить
            /// </summary>
            private MenuItem mnPast;

            /// <summary>
            /// Uppercases the first character when the text has exactly one character.
            /// </summary>
            public bool toUpperFirst = false;

            /// <summary>
            /// When false, Enter closes the editor instead of inserting a line break.
            /// </summary>
            public bool returnEnable = false;
            #endregion

            #region Constructor

            /// <summary>
            /// Инициализирует новый экземпляр класса Edit
            /// </summary>
            public Edit()
            {
                this.mnCopyPast = new System.Windows.Forms.ContextMenu();
                this.mnCopy = new System.Windows.Forms.MenuItem();
                this.mnCut = new System.Windows.Forms.MenuItem();
                this.mnPast = new System.Windows.Forms.MenuItem();

                this.mnCopyPast.MenuItems.Add(this.mnCopy);
                this.mnCopyPast.MenuItems.Add(this.mnCut);
                this.mnCopyPast.MenuItems.Add(this.mnPast);

                this.mnCopy.Text = Properties.Resources.mnCopy;
                this.mnCopy.Click += new System.EventHandler(this.mnCopy_Click);

                this.mnCut.Text = Properties.Resources.mnCut;
                this.mnCut.Click += new System.EventHandler(this.mnCut_Click);

                this.mnPast.Text = Properties.Resources.mnPast;
                this.mnPast.Click += new System.EventHandler(this.mnPast_Click);

                this.ContextMenu = this.mnCopyPast;
                // Multiline lets Enter insert a line break when returnEnable is true.
                this.Multiline = true;
                // Stays hidden until SetFocus shows it inside a label.
                this.Visible = false;
            }
            #endregion

            #region Overridden methods

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                // Marked handled so no line break is inserted, then the editor is hidden.
                if (e.KeyChar == '\r' &&
                    returnEnable == false)
                {
                    e.Handled = true;
                    base.OnKeyPress(e);
                    Hide();
                }
                else
                {
                    base.OnKeyPress(e);
                }
            }

            /// <summary>
            /// Обработчик события OnLostFocus.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnLostFocus(EventArgs e)
            {
                base.OnLostFocus(e);

                Hide();

                // Send OnLostFocus event
                if (this.Parent != null)
                {
                    // Parent is only ever set by AddEditLabel.SetFocus, so the cast holds.
                    // Deactivated is raised with the label as sender, before Parent is cleared.
                    AddEditLabel Label = (AddEditLabel)this.Parent;
                    if (Label.Deactivated != null)
                        Label.Deactivated(this.Parent, e);

                    // Detaching here frees the editor for the next label and makes the old label's
                    // OnKeyDown stop passing keys on.
                    this.Parent = null;
                }
            }

            /// <summary>
            /// Обработчик события OnGotFocus
            /// </summary>
            /// <param name="e"></param>
            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);

                // Send OnGotFocus event
                if (this.Parent != null)
                {
                    AddEditLabel Label = (AddEditLabel)this.Parent;
                    if (Label.Activated != null)
                        Label.Activated(this.Parent, e);
                }

                if(AddEditLabel.blSIPShow == true)
                    WindowsCE.Win32.Windows.SipShowIM((int)WindowsCE.Win32.Windows.SipStateFlags.Show);
            }

            /// <summary>
            /// Обработчик события OnTextChanged.
            /// </summary>
            /// <param name="e"></param>
            protected override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);

                // Setting Text moves the caret to the start, so Select(1, 0) puts it back after
                // the character: typing "a" gives "A" with the caret at 1.
                if (toUpperFirst && this.Text.Length == 1)
                {
                    this.Text = this.Text.ToUpper();
                    this.Select(1,0);
                }

                if (this.Parent != null)
                {
                    AddEditLabel Label = (AddEditLabel)this.Parent;
                    // Each edit is copied to the label's Text at once, which repaints it.
                    Label.Text = this.Text;
                }
            }
            #endregion

            #region Context menu

            /// <summary>
            /// Обработчик нажатия события - скопировать текст в буфер
            /// </summary>
            private void mnCopy_Click(object sender, System.EventArgs e)
            {
                OpenNETCF.Windows.Forms.Clipboard.SetText(this.SelectedText);
            }

            /// <summary>
            /// Обработчик нажатия события - вырезать текст в буфер
            /// </summary>
            private void mnCut_Click(object sender, System.EventArgs e)
            {
                // The start is saved first because assigning Text resets the selection.
                int startSelectPos = this.SelectionStart;
                OpenNETCF.Windows.Forms.Clipboard.SetText(this.SelectedText);
                this.Text = this.Text.Remove(startSelectPos, this.SelectionLength);

                // Text "12345" with 2 characters selected from 1 gives "145", caret at 1.
                this.Select(startSelectPos, 0);
            }

            /// <summary>
            /// Обработчик нажатия события - вставить текст из буфера
            /// </summary>
            private void mnPast_Click(object sender, System.EventArgs e)
            {
                if (OpenNETCF.Windows.Forms.Clipboard.ContainsText())
                {
                    // Text "12345", 2 characters selected from 1, clipboard "ab": "145" becomes
                    // "1ab45", and "ab" is left selected.
                    int startSelectPos = this.SelectionStart;

                    string strPast = OpenNETCF.Windows.Forms.Clipboard.GetText();
                    string strEdit = this.Text.Remove(startSelectPos, this.SelectionLength);

                    this.Text = strEdit.Insert(this.SelectionStart, strPast);

                    this.Select(startSelectPos, strPast.Length);
                }
            }
            #endregion
        }
        #endregion

        #region Menu

        /// <summary>
        /// Класс Menu - элемент инкапсулирующий контекс.меню Copy, Cut, Past
        /// </summary>
        private class Menu : System.Windows.Forms.ContextMenu
        {
            private MenuItem mnCopy;
            private MenuItem mnCut;
            private MenuItem mnPast;

            /// <summary>
            /// Null while no label has focus; menu clicks are then ignored.
            /// </summary>
            public AddEditLabel Owner = null;

            public Menu()
            {
                this.mnCopy = new MenuItem();
                this.mnCut = new MenuItem();
                this.mnPast = new MenuItem();

                this.MenuItems.Add(this.mnCopy);
                this.MenuItems.Add(this.mnCut);
                this.MenuItems.Add(this.mnPast);

                this.mnCopy.Text = Properties.Resources.mnCopy;
                this.mnCopy.Click += new System.EventHandler(this.mnCopy_Click);

                this.mnCut.Text = Properties.Resources.mnCut;
                this.mnCut.Click += new System.EventHandler(this.mnCut_Click);

                this.mnPast.Text = Properties.Resources.mnPast;
                this.mnPast.Click += new System.EventHandler(this.mnPast_Click);
            }

            /// <summary>
            /// Forwards to the owner's virtual handlers so subclasses can change Copy, Cut and
            /// Paste.
            /// </summary>
            private void mnCopy_Click(object sender, System.EventArgs e)
            {
                if (Owner != null)
                    Owner.mnCopy_Click();
            }

            private void mnCut_Click(object sender, System.EventArgs e)
            {
                if (Owner != null)
                    Owner.mnCut_Click();
            }

            private void mnPast_Click(object sender, System.EventArgs e)
            {
                if (Owner != null)
                    Owner.mnPast_Click();
            }
        }
        #endregion
    }
}
