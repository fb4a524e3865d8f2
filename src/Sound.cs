using System.IO;
using System.Media;

namespace Greed
{
	/// <summary>
	/// A WAV sound read from a stream, such as an embedded resource, played without waiting.
	/// </summary>
	public class Sound
	{
		private SoundPlayer m_Player;

		public Sound(Stream stream)
		{
			m_Player = new SoundPlayer(stream);
		}

		public void Play()
		{
			m_Player.Play();
		}
	}
}
