/*
 * Builds the calibration source for a sensor from the requested source type: a SQLite-backed one
 * for SQLiteDatabase and a direct one otherwise.
 */
using System;
using DraroRio.UnitStructures;

namespace DraroRio.CommsUnitObjects
{
    public class ProductSourceFactory
    {
        public static absProductCalSource Instance(ProductSourceType SourceType, CommsInterface commsInterface, SensorClass Sensor)
        {
            absProductCalSource ProductCalSource = null;

            try
            {
                switch (SourceType)
                {
                    case ProductSourceType.Sensor:
                        ProductCalSource = new ProductCalDirect(commsInterface, Sensor);
                        break;
                    case ProductSourceType.SQLiteDatabase:
                        ProductCalSource = new ProductCalSQLite(commsInterface, Sensor);
                        break;
                    // Any unlisted source type falls back to the direct implementation.
                    default:
                        ProductCalSource = new ProductCalDirect(commsInterface, Sensor);
                        break;
                }

                return ProductCalSource;

            }
            catch (Exception)
            {
                // A constructor exception is swallowed and reported as null, so callers must check
                // the result.
                return null;
            }

        }
    }



}
