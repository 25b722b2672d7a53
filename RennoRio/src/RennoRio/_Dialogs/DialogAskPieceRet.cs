/*
 * Holds three values that are fixed when the object is constructed and read through get-only
 * properties.
 */
using System;

namespace RennoRio._Dialogs
{
	public class DialogAskPieceRet
	{
		private int type;

		private string journal;

		private long piece;

		public int Type
		{
			get
			{
				return type;
			}
		}

		public string Journal
		{
			get
			{
				return journal;
			}
		}

		public long Piece
		{
			get
			{
				return piece;
			}
		}

		/// <summary>
		/// Stores each argument as given, without checks, so a null journal is kept as null.
		/// </summary>
		public DialogAskPieceRet(int type, string journal, long piece)
		{
			this.type = type;
			this.journal = journal;
			this.piece = piece;
		}
	}
}
