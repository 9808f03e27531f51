/*
 * Checks abcsounds on its own, with each test using its own alias. After a failed sOpen every
 * later call is inert, and the object reports "closed", status 0, and -1 for volume and position.
 * An open track goes through status 5, 3, 5, 1 for play, pause, resume and stop. It seeks to an
 * exact position, clamps a start past the end to the length, and clamps volume to 0 through 1000.
 */
using abcapp;
using Xunit;
using static tests.Drive;

namespace tests
{
    /// <summary>
    /// abcsounds' own rules, each on an alias of its own.
    /// </summary>
    public class SoundTests
    {
        [Fact]
        public void FailedOpen_ReturnsFalseAndLaterCallsDoNothing()
        {
            var oto = new abcsounds("failed");
            Assert.False(oto.sOpen(TempFile("bad.mp3", new byte[] { 1, 2, 3 })));
            oto.sPlay();
            oto.sVolumeSet(500);
            Assert.Equal("closed", oto.sGetStatusstr);
            Assert.Equal(0, oto.sGetStatusint);
            Assert.Equal(-1, oto.sGetVolume);
            Assert.Equal(-1, oto.sGetPosition);
        }

        [Fact]
        public void OpenTrack_PlaysPausesStopsClampsAndCloses()
        {
            var oto = new abcsounds("track");
            Assert.True(oto.sOpen(Track));
            // Opening again on an alias that is already open fails.
            Assert.False(oto.sOpen(Track));
            oto.sPlay();
            Assert.Equal(5, oto.sGetStatusint);
            oto.sPause();
            Assert.Equal(3, oto.sGetStatusint);
            oto.sResume();
            Assert.Equal(5, oto.sGetStatusint);
            oto.sStop();
            Assert.Equal(1, oto.sGetStatusint);
            oto.sSeek(1000);
            Assert.Equal(1000, oto.sGetPosition);

            // A start 5000 past the end lands on the end and leaves the track stopped.
            oto.sPlay(oto.sGetLength + 5000);
            Assert.Equal(oto.sGetLength, oto.sGetPosition);
            Assert.Equal(1, oto.sGetStatusint);

            oto.sVolumeSet(1500);
            Assert.Equal(1000, oto.sGetVolume);
            oto.sVolumeSet(-5);
            Assert.Equal(0, oto.sGetVolume);

            oto.sClose();
            Assert.Equal("closed", oto.sGetStatusstr);
        }
    }
}
