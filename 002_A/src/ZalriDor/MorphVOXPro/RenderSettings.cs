/*
 * Plain holder for one render's inputs, filled in by a caller and handed to RenderProcess. No
 * value is checked here, so the floats start at 0 and the strings at null until they are set.
 */
namespace ZalriDor.MorphVOXPro
{
	public class RenderSettings
	{
		private string m_strRecordedFile;
		private float m_fPitch;
		private float m_fTimbreShift;
		private float m_fTimbreStrength;
		private string m_strPhrase;

		public RenderSettings()
		{
		}

		public string RecordedFile
		{
			get { return m_strRecordedFile; }
			set { m_strRecordedFile = value; }
		}

		public float Pitch
		{
			get { return m_fPitch; }
			set { m_fPitch = value; }
		}

		public float TimbreShift
		{
			get { return m_fTimbreShift; }
			set { m_fTimbreShift = value; }
		}

		public float TimbreStrength
		{
			get { return m_fTimbreStrength; }
			set { m_fTimbreStrength = value; }
		}

		public string Phrase
		{
			get { return m_strPhrase; }
			set { m_strPhrase = value; }
		}
	}
}
