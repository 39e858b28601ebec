/*
 * Runs one render as an LL task. UN passes the stored settings to the renderer's YY and keeps the
 * returned string in TempFile, then reports true. NN reports false.
 */
namespace ZalriDor.MorphVOXPro
{
	internal class RenderProcess : A.LL
	{
		private A.VoiceMatchPage m_Renderer;
		private RenderSettings m_Settings;
		private string m_strTempFile;

		public RenderProcess(A.VoiceMatchPage renderer, RenderSettings settings)
		{
			m_Renderer = renderer;
			m_Settings = settings;
		}

		/// <summary>
		/// Null until UN has finished.
		/// </summary>
		public string TempFile
		{
			get { return m_strTempFile; }
			set { m_strTempFile = value; }
		}

		public override void NN()
		{
			Dlg.UN( false );
		}

		public override void UN()
		{
			TempFile = m_Renderer.YY( m_Settings );
			Dlg.UN( true );
		}
	}
}
