/*
 * Minimal mission that never completes: it ends listening on the first ball miss, and its
 * constructor sets the avatar used by the lock check.
 */
using assets.scripts;
using JetBrains.Annotations;

namespace MissionListeners
{
	public class TestMission : MissionListener
	{
		
		public TestMission(PlayerAvatar playerAvatar)
		{
			PlayerAvatar = playerAvatar;
		}

		[UsedImplicitly]
		protected new void Awake()
		{
			base.Awake();
		}

		[UsedImplicitly]
		void OnEnable()
		{
			base.OnEnable();
		}

		[UsedImplicitly]
		void OnDisable()
		{
			base.OnDisable();
		}

		protected override void BallMissHandler()
		{
			DoneListening();
		}
	}
}
