/////////////////////////////////////////////////
// カレット設置確保用CellVirtual継承クラス
////////////////////////////////////////////////
namespace TORNEVAN {
	using System;
	using SourceGrid2.Cells.Virtual;

	/// <summary>
	/// PlayList編集登録用Cell継承クラス
	/// </summary>
	class PlayListEditCellTemplate : CellVirtual {
		private BGMPLEditFields    _columnIndex;
		private System.Collections.ArrayList _data;
		private BGMPlayListEdit _refPlayListEdit;

		public PlayListEditCellTemplate(BGMPlayListEdit p_Form, BGMPLEditFields p_ColumnAttribute, System.Collections.ArrayList p_Rows) {
			this._columnIndex = p_ColumnAttribute;
			this._data        = p_Rows;
			this._refPlayListEdit = p_Form;
		}

		public override object GetValue(SourceGrid2.Position p_Position) {
			object returnObj = null;

			switch (_columnIndex) {
				case BGMPLEditFields.Id      : returnObj = p_Position.Row;           break;
				case BGMPLEditFields.FileNo  : returnObj = ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).PlayNo;     break;
				case BGMPLEditFields.Volume  : returnObj = ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).Volume;     break;
				case BGMPLEditFields.Blank   : returnObj = ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).BlankTime;  break;
			}
			if (returnObj == null) {
				returnObj = "";
			}
			return returnObj.ToString() ;
		}

		public override void SetValue(SourceGrid2.Position p_Position, object p_Value) {

			switch (this._columnIndex) {
				case BGMPLEditFields.FileNo  : ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).PlayNo = p_Value.ToString()    ; break;
				case BGMPLEditFields.Volume  : ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).Volume = p_Value.ToString()    ; break;
				case BGMPLEditFields.Blank   : ((PlayItem)_data[p_Position.Row - this.Grid.FixedRows]).BlankTime = p_Value.ToString() ; break;
				default                      :  return;
			}
		}

		public override void OnDoubleClick(SourceGrid2.PositionEventArgs e) {
			//クリックした位置
			SourceGrid2.Position pos = e.Position;

			//編集画面呼び出し
			if ( (pos.Row != 0) && (this._refPlayListEdit != null) ) {
				this._refPlayListEdit.SpawnStepEditWnd(e.Position.Row - 1);
			}

			base.OnDoubleClick (e);
		}

	}


	/// <summary>
	/// BGM入替カレット付与クラス
	/// </summary>
	class BGMPlayListEditCellLinkTemplate : SourceGrid2.Cells.Virtual.Link {
		private BGMPLEditFields _columnIndex;
		private BGMPlayListEdit _refPlayListEdit;

		public BGMPlayListEditCellLinkTemplate(BGMPlayListEdit p_Form, BGMPLEditFields p_Column) {
			this._refPlayListEdit = p_Form;
			this._columnIndex     = p_Column;

			this.ForeColor = System.Drawing.Color.Blue;
			this.Font      = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Underline);
		}

		public override object GetValue(SourceGrid2.Position p_Position) {
			object returnObj = null;
			if (this._columnIndex == BGMPLEditFields.EditLnk) {
				returnObj = AppUtil.GetMessage("ID_PL_EDIT_LINK");
			}
			return returnObj;
		}

		public override void SetValue(SourceGrid2.Position p_Position, object p_Value) {
		}

		public override void OnClick(SourceGrid2.PositionEventArgs e) {
			base.OnClick (e);
			try {
				//編集画面呼び出し
				if ( (e.Position.Row != 0) && (this._refPlayListEdit != null) ) {
					this._refPlayListEdit.SpawnStepEditWnd(e.Position.Row - 1);
				}
			}
			catch (Exception ex) {
				SourceLibrary.Windows.Forms.ErrorDialog.Show(this.Grid, ex, "Error");
			}
		}


	}
}
