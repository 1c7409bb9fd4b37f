/*
 * Checks GeoCalc's great-circle distance and bearing, the projection of a point at a given bearing
 * and distance, the wraparound of angle differences and the test for a point lying between two
 * others, each against known values within tolerances.
 */
using Xunit;

namespace BellaRia.Tests
{
    public class GeoCalcTests
    {
        [Fact]
        public void DistanceAndBearingBetweenTwoAirports()
        {
            GeoLocation eham = new GeoLocation(52.3086, 4.7639);
            GeoLocation egll = new GeoLocation(51.4700, -0.4543);
            // distanceFeet returns feet; dividing by NmInFeet gives nautical miles, 195 to 200
            // between the two airports.
            Assert.InRange(GeoCalc.distanceFeet(eham, egll) / Definitions.NmInFeet, 195, 200);
            Assert.InRange(GeoCalc.degreeBearing(eham, egll), 255, 260);
            // The two bearings are not exact reciprocals, because a great-circle course changes
            // along the way: about 257 plus 180 gives 77, while the return bearing lies between 71
            // and 76.
            Assert.InRange(GeoCalc.degreeBearing(egll, eham), 71, 76);
        }

        [Fact]
        public void PointAtDistanceTakesNauticalMilesAndKeepsTheOtherValues()
        {
            GeoLocation start = new GeoLocation(52.0, 4.0, 3000) { Heading = 90 };
            // With bearing 0 and 60 nm the result lies one degree further north, since a degree of
            // latitude spans 60 nm; the start's heading of 90 is not used as the bearing.
            GeoLocation north = GeoCalc.FindPointAtDistanceFrom(start, 0, 60);
            Assert.Equal(53.0, north.Latitude, 2);
            Assert.Equal(4.0, north.Longitude, 6);
            Assert.Equal(3000, north.Altitude);
            Assert.Equal(60, GeoCalc.distanceFeet(start, north) / Definitions.NmInFeet, 1);
            // The start location is not modified by the projection.
            Assert.Equal(52.0, start.Latitude);
        }

        [Fact]
        public void AnglesWrapAroundNorth()
        {
            // Turning from 350 to 10 crosses north: +20 clockwise, -20 the other way round, and
            // 340 when the result is kept in 0 to 360.
            Assert.Equal(20, GeoCalc.GetAngleBetween(350, 10), 6);
            Assert.Equal(-20, GeoCalc.GetAngleBetween(10, 350), 6);
            Assert.Equal(340, GeoCalc.GetAngleBetween360(10, 350), 6);
            Assert.Equal(-0.2, GeoCalc.GetAngleBetweenRadians(0.1, -0.1), 6);
        }

        [Fact]
        public void IsBetweenTellsPointsOnTheSegmentFromPointsBeyondIt()
        {
            GeoLocation a = new GeoLocation(52.30, 4.76);
            GeoLocation b = new GeoLocation(52.33, 4.76);
            // A point 0.0001° off the line still counts as between a and b, while 0.005° off does
            // not.
            Assert.True(GeoCalc.IsBetween(new GeoLocation(52.31, 4.7601), a, b));
            Assert.False(GeoCalc.IsBetween(new GeoLocation(52.34, 4.76), a, b));
            Assert.False(GeoCalc.IsBetween(new GeoLocation(52.29, 4.76), a, b));
            Assert.False(GeoCalc.IsBetween(new GeoLocation(52.31, 4.765), a, b));
        }
    }
}
