/*
 * Checks VersionHelper's version lookups against the test server, which reports version 4.2.0.0.
 * VersionHelper keeps its results in static fields, so the test nulls them first so that each
 * check starts with nothing stored.
 */
using System;
using VelvoMex.MapMagicCMO;
using Xunit;

namespace MapMagic.Tests
{
    [Collection("RestServer")]
    public class VersionHelperTests
    {
        readonly RestServerFixture mServer;

        public VersionHelperTests(RestServerFixture aServer)
        {
            mServer = aServer;
        }

        [Fact]
        public void VersionChecksCompareWithTheServersVersions()
        {
            VersionHelper.mNeedNewerCrashMagic = null;
            VersionHelper.mNewerMapMagicExists = null;
            Assert.False(VersionHelper.NeedNewerCrashMagicVersion(mServer.BaseUrl, null));
            Assert.Equal(new Version("4.2.0.0"), VersionHelper.mCrashMagicCurrentVersion);
            Assert.True(VersionHelper.CrashMagicVersionGTEFour());

            Assert.False(VersionHelper.NewerMapMagicExists(mServer.BaseUrl, null));
            Assert.Equal(VersionHelper.GetVersion(), VersionHelper.mMapMagicLatestVersion);
            VersionHelper.mNewerMapMagicExists = null;
            VersionHelper.mMapMagicLatestVersion = null;
            // Nothing normally listens on loopback port 1, so this checks that an unreachable
            // server gives false rather than an exception.
            Assert.False(VersionHelper.NewerMapMagicExists("http://127.0.0.1:1/", null));
        }
    }
}
