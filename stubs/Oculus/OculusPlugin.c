/* Stand-in for the Oculus Rift SDK's native OculusPlugin library: the one call the screens make.
   There is no headset here, so resetting the sensor orientation always succeeds. */
int OVR_ResetSensorOrientation(void)
{
    return 1;
}
