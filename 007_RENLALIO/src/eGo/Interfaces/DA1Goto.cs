using System;
using System.IO.Ports;

namespace eGo.Interfaces
{
    /// <summary>
    /// GoTo engine of a DA1 controller: port protocol, microstep positions and conversions.
    /// </summary>
    public interface DA1Goto
    {
        void SetPort(ref SerialPort port);
        void writeCommand(Int32 command);
        void getControllerParams(bool axis, ref Int32 backlash, ref Int32 gear, ref Int32 speed);
        void readASKResult(bool axis);
        void setWriteSpeed(Int32 ms);
        Int32 getWriteSpeed();
        void setReadSpeed(Int32 ms);
        Int32 getReadSpeed();
        Int32 getActualARMicrostep();
        Int32 getActualDECMicrostep();
        byte[] getActualMicrostepByte(bool axis);
        Int32 getSourceARMicrostep();
        Int32 getSourceDECMicrostep();
        Int32 getTargetARMicrostep();
        Int32 getTargetDECMicrostep();
        void setActualARMicrostep(Int32 value);
        void setActualDECMicrostep(Int32 value);
        void setActualMicrostepByte(bool axis, byte[] value);
        void setSourceARMicrostep(Int32 step);
        void setSourceDECMicrostep(Int32 step);
        void setTargetARMicrostep(Int32 step);
        void setTargetDECMicrostep(Int32 step);
        void setTarget(double AR, double DEC);
        void setSource(double AR, double DEC);
        double[] getTarget();
        double[] getSource();
        Int32 getSpeed(bool axis);
        void setSpeed(bool axis, Int32 speed);
        void setDirection(Int32 dir);
        Int32 getActualDirection();
        void gotoTarget();
        Int32 byteToDecimal(byte[] data);
        void moveNMicrostep(Int32 directionAR, Int32 directionDEC, Int32 microstepsAR, Int32 microstepsDEC);
        void moveNMicrostep_Thread();
        Int32 deg2Microsteps(double deg);
        double microsteps2deg(Int32 microsteps);
        double microsteps2hours(Int32 microsteps);
        Int32 hours2microsteps(double hours);
        double microsteps2time(Int32 microsteps, Int32 speed);
        double ar2deg(double ar);
        double coordinates2decimal(double[] coordinates);
        double[] diffCoordinates(double[] source, double[] dest);
        int desplazamientoAR(double time);
        int getStatusMovement();
    }
}
