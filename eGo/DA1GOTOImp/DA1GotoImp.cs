using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using eGo.Interfaces;

namespace eGo.DA1GOTOImp
{
    public class DA1GotoImp : DA1Goto
    {
        //Current micro-step position
        private Int32 sourceMicrostepAR;
        private Int32 sourceMicrostepDEC;
        private Int32 actualMicrostepAR;
        private Int32 actualMicrostepDEC;
        private Int32 targetMicrostepAR;
        private Int32 targetMicrostepDEC;

        public double thooths;               // Thooths, Mount dependent
        public Int32 writeSpeed;             // Time between writes on port
        public Int32 readSpeed;              // Time between write end and port read
        private SerialPort port;             // Serial port reference
        private byte[] readBufferAR;         //informes read from de controler R.A.
        private byte[] readBufferDEC;        //informes read from de controler DEC
        public bool halt;                    // Stop motor command
        public int desacelerationRamp;      // Current desaceleration ramp, in microsteps
        public double slewTime;              // Time of slewing

        public string statusGeneral;         // The General status of the motion
        public string statusAR;              // The info of motion in RA axis
        public string statusDEC;             // The info of motion in DEC axis
        public Int32 statusCorrectedAR;      // The number of microsteps corrected, for presentation
        public bool statusSlewing;
        

        //Target and source coordinates
        private double[] source;
        private double[] target;
        
        // Direction, and microsteps to go to next new coord
        private int direction;
        private int directionAR;
        private int directionDEC;
        private int microsteps;
        private int microstepsAR;
        private int microstepsDEC;
        private int lastKey;

        public bool isSlewing;

        public enum valuesErrorCorrectionType  { Precorrect, Postcorrect, Median, None };

        
        public Int32 errorCorrectionType = (int)valuesErrorCorrectionType.Postcorrect;

        /////////////////
        //Constructores//
        /////////////////

        public DA1GotoImp(ref SerialPort port)
        {
            InitValues();
            SetPort(ref port);
        }

        public DA1GotoImp()
        {
            InitValues();
        }

        //Method: Init Values for constructors
        private void InitValues()
        {
            thooths = 144.0;
            writeSpeed = 150;
            readSpeed = 50;
            sourceMicrostepAR = 0;
            sourceMicrostepDEC = 0;
            actualMicrostepAR = 0;
            actualMicrostepDEC = 0;
            targetMicrostepAR = 0;
            targetMicrostepDEC = 0;
            readBufferAR = new byte[3];
            readBufferDEC = new byte[3];
            source = new Double[2];
            target = new Double[2];
            statusSlewing = false;
            statusCorrectedAR = 0;
            isSlewing = false;

        }

        //Method: Sets port to comunicate, warned to use interface and controler
        //CALLED BY: Constructor
        public void SetPort(ref SerialPort port)
        {
            this.port = port;
        }

        ///////////////////////////
        // PROTOCOL IMPLEMENTATION
        /////////////////////////

        public void writeCommand(Int32 command)
        {
            Thread.Sleep(writeSpeed);
            if(port != null) port.Write(new byte[] { (byte)command }, 0, 1);
            #if DEBUG
                System.Console.WriteLine("Escrito... " + command);
            #endif
        }

        public void getControllerParams(bool axis, ref Int32 backlash, ref Int32 gear, ref Int32 speed)
        {
            Int32 G = -1;
            if (axis == true) //True for R.A.
                {
                    writeCommand(96);
                    
                    Thread.Sleep(500);

                    while (this.port.BytesToRead > 3)
                    {
                        #if DEBUG
                            Console.Write(" Arreglando AR: Bytes por leer: " + port.BytesToRead + "\n");         
                        #endif
                        this.port.ReadByte();
                    }
                    if (port.BytesToRead == 3)
                    {
                        backlash = port.ReadByte();
                        G = port.ReadByte();
                        speed = port.ReadByte();
                    }
                }
            else //False for DEC
                {
                    writeCommand(95);
                    
                    Thread.Sleep(500);

                    while (this.port.BytesToRead > 3)
                        {
                            #if DEBUG
                                Console.Write(" Arreglando: Bytes por leer: " + port.BytesToRead + "\n");
                            #endif
                            this.port.ReadByte();
                        }
                    if (port.BytesToRead == 3)
                    {
                        backlash = port.ReadByte();
                        G = port.ReadByte();
                        speed = port.ReadByte();
                    }
                }

            switch (G)
            {
            case 15:
                gear = 144;
            break;
            case 16:
                    gear = 135;
            break;
            case 12:
                    gear = 180;
            break;
            case 9:
                    gear = 240;
            break;
            case 7:
                    gear = 300;
            break;
            case 6:
                    gear = 360;
            break;
            default:
            break;
            }
    }


        //Method: read ASK into port readbuffer
        //CALLED BY: getActualMicrostep and more...
        //CALLS: none
        public void readASKResult(bool axis)
     {
        Thread.Sleep(readSpeed);
        
        while (this.port.BytesToRead > 3) 
            {
                #if DEBUG
                    Console.Write(" Arreglando: Bytes por leer: " + port.BytesToRead + "\n");
                #endif
                this.port.ReadByte();
            }
        
        if (axis == true)
            {
                if (port.BytesToRead == 3)
                    {
                        readBufferAR[0] = (byte)port.ReadByte();
                        readBufferAR[1] = (byte)port.ReadByte();
                        readBufferAR[2] = (byte)port.ReadByte();
                    }
            }
        else
            {
            readBufferDEC[0] = (byte)port.ReadByte();
            readBufferDEC[1] = (byte)port.ReadByte();
            readBufferDEC[2] = (byte)port.ReadByte();
            }
    }

        
        public void setWriteSpeed(Int32 ms)
        {
         writeSpeed = ms;        
        }

        public Int32 getWriteSpeed()
        {
            return writeSpeed;
        }

        public void setReadSpeed(Int32 ms)
        {
             readSpeed = ms;       
        }

        public Int32 getReadSpeed()
        {
            return readSpeed;
        }

        public Int32 getActualARMicrostep()
        {
            return byteToDecimal(readBufferAR);
        }

        public Int32 getActualDECMicrostep()
        {
            return byteToDecimal(readBufferDEC);
        }

        public byte[] getActualMicrostepByte(bool axis)
        {
            if (axis == true)
            {
                return readBufferAR;
            }
            else
            {
                return readBufferDEC;
            }
        }

        //Method: get source micro-step position
        //CALLS: none
        public Int32 getSourceARMicrostep()
        {
            return sourceMicrostepAR;
        }

        public Int32 getSourceDECMicrostep()
        {
            return sourceMicrostepDEC;
        }

        public Int32 getTargetARMicrostep()
        {
            return targetMicrostepAR;
        }
        
        public Int32 getTargetDECMicrostep()
        {
            return targetMicrostepDEC;
        }
        //Method: set micro-step positions
        //CALLED: onApply and others
        //CALLS:none
        //ADITIONAL ACTION: none

        public void setActualARMicrostep(Int32 value)
        {
            actualMicrostepAR = value;
        }

        public void setActualDECMicrostep(Int32 value)
        {
            actualMicrostepDEC = value;
        }
        public void setActualMicrostepByte(bool axis, byte[] value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void setSourceARMicrostep(Int32 step)
        {
            sourceMicrostepAR = step;
        }

        public void setSourceDECMicrostep(Int32 step)
        {
            sourceMicrostepDEC = step;
        }

        public void setTargetARMicrostep(Int32 step)
        {
            targetMicrostepAR = step;
        }

        public void setTargetDECMicrostep(Int32 step)
        {
            targetMicrostepDEC = step;
        }

        //Method: set and get of target, source, from and to mainapp
        //CALLED BY: gotoTarget
        //CALLS:none       
        public void setTarget(double AR, double DEC)
        {
            target[0] = AR;
            target[1] = DEC;
        }

        public void setSource(double AR, double DEC)
        {
            source[0] = AR;
            source[1] = DEC;
        }

        public double[] getTarget()
        {
            return target;
        }
        public double[] getSource()
        {
            return source;
        }

        public Int32 getSpeed(bool axis)
        {
            return 0;
        }

        
        //Method: writes the full speed and direction command to port
        //CALLS:none
        public void setSpeed(bool axis, Int32 speed)
        {
            if (speed <=3 )
                //Hay tres velocidades seleccionables: 1 , 2 y 3
            {
                if (axis)
                {
                    if (speed == 1)
                    {
                        writeCommand(21);
                    }
                    if (speed == 2)
                    {
                        writeCommand(81);
                    }
                    if (speed == 3)
                    {
                        writeCommand(111);
                    }
                }
                else
                {
                    if (speed == 1)
                    {
                        writeCommand(22);
                    }
                    if (speed == 2)
                    {
                        writeCommand(82);
                    }
                    if (speed == 3)
                    {
                        writeCommand(112);
                    }

                }
            }
            else
            {
                MessageBox.Show("Velocidad desconocida, seleccione entre 1 y 3 ", "MisaLix DA1 Driver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

       


        // Control Direction
        public void setDirection(Int32 dir)
        {
            switch (dir)
            {
                    case 'H':
                    case 'P':
                    case 'K':
                    case 'M':
                    direction = dir;
                    break;
                default:
                    MessageBox.Show("Sentido de movimiento desconocido", "MisaLix DA1 Driver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;

            }
        }

        public Int32 getActualDirection()
        {
            return direction;
        }


        //Method: Gotopoints from start to end ;-(
        //CALLED BY: Goto button
        //CALLS:deg2Microsteps, +72, +80, +75, +77
        public void gotoTarget()
        {
            
            statusSlewing = true;
               
            Int32 direccionAR;
            Int32 direccionDEC;
            double ar = target[0] - source[0];

            //Ajustes de rango
            if (ar < -12)
            {
                ar = ar + 24;
            }
            if (ar > 12)
            {
                ar = ar - 24;
            }

            double k = ar2deg(ar);
            double s = deg2Microsteps(k);

            if (k > 0)
            {
                direccionAR = 'M';
                statusAR = "Slewing R.A. east " + microsteps2deg((int)s)+" degrees";
                statusGeneral = "Stepping...";
                
            }
            else
            {
                direccionAR = 'K';
                statusAR = "Slewing R.A. west "+ microsteps2deg((int)s)+ " degrees"; 
                statusGeneral= "Stepping...";
            }
            double m = target[1] - source[1];
            double n = deg2Microsteps(m);

            if (target[1] < source[1])
            {
                direccionDEC = 'P';
                statusDEC = "Slewing DEC south "+ microsteps2deg((int)n) + " degrees";
                statusGeneral= "Stepping...";
                
                
            }
            else
            {
                direccionDEC = 'H';
                statusDEC = "Slewing DEC north " + microsteps2deg((int)n) + " degrees";
                statusGeneral = "Stepping...";
                
            }

            moveNMicrostep(direccionAR, direccionDEC, (int)s, (int)n);

        }

        //Method: Byte to integer conversion
        public Int32 byteToDecimal(byte[] data)
        {
            Int32 result =0;

            if (data.Length == 3)
            {
                result = data[0] * 256 * 256 + data[1] * 256 + data[2];
                return result;
            }
            else
            {
                return 0;
            }
        }

        public void moveNMicrostep(Int32 directionAR, Int32 directionDEC, Int32 microstepsAR, Int32 microstepsDEC)
        {
            this.microstepsAR = microstepsAR;
            this.microstepsDEC = microstepsDEC;

            this.directionAR = directionAR;
            this.directionDEC = directionDEC;
            halt = false;
            isSlewing = true;

            Thread runThread = new Thread(this.moveNMicrostep_Thread);
            runThread.Start();
        }

        public void moveNMicrostep_Thread()
        {
            if (this.port != null)
            {


                DateTime start;
                DateTime finish;

                Int32 g_ar = 0, g_dec = 0, bl_ar = 0;

                getControllerParams(true, ref bl_ar, ref bl_ar, ref g_ar);
                getControllerParams(false, ref bl_ar, ref bl_ar, ref g_dec);

                try
                {
                    //Flags to degrease number of commands sent, once motors are setted in final speed
                    bool endAR = (microstepsAR == 0);
                    bool endDEC = (microstepsDEC == 0);
                    int targetAR = 0;
                    int sourceAR = 0;
                    int targetDEC = 0;
                    int sourceDEC = 0;

                    setActualARMicrostep(0);
                    setActualDECMicrostep(0);
                    setTargetARMicrostep(0);
                    setTargetDECMicrostep(0);

                    //Distances for slewing ramps
                    int relu1 = 2 * this.hours2microsteps(0.0002777777777777778) * desacelerationRamp;
                    int relu2 = 8 * this.hours2microsteps(0.0002777777777777778) * desacelerationRamp;

                    if (endAR == false)
                    {
                        writeCommand('b');
                        readASKResult(true);

                        setSourceARMicrostep(getActualARMicrostep());
                        switch (directionAR)
                        {
                            case 'K':
                                setTargetARMicrostep(getActualARMicrostep() + microstepsAR);
                                break;
                            case 'M':
                                setTargetARMicrostep(getActualARMicrostep() - microstepsAR);
                                break;
                        }


                        //Correction for precoreccion
                        if (errorCorrectionType == (int)valuesErrorCorrectionType.Precorrect)
                        {
                            int w3, w2, w1;

                            w3 = 0;
                            w1 = 0;
                            w2 = 0;


                            if (microstepsAR < relu1)
                            {
                                w3 = 0;
                                w1 = 0;
                                w2 = microstepsAR;
                            }
                            else if (microstepsAR < relu2 + relu1)
                            {
                                w3 = 0;
                                w1 = microstepsAR - relu1;
                                w2 = relu1;
                            }
                            else
                            {
                                w3 = microstepsAR - relu2 - relu1;
                                w1 = relu2;
                                w2 = relu1;
                            }

                            int correccAR;
                            correccAR = desplazamientoAR(this.microsteps2time(w3, 128)) + desplazamientoAR(this.microsteps2time(w1, 8)) + desplazamientoAR(this.microsteps2time(w2, 2));

                            //el resultado en micropasos es
                            switch (directionAR)
                            {
                                case 'K':
                                    microstepsAR = microstepsAR + correccAR;
                                    setTargetARMicrostep(getActualARMicrostep() + microstepsAR);
                                    break;
                                case 'M':
                                    microstepsAR = microstepsAR - correccAR;
                                    setTargetARMicrostep(getActualARMicrostep() - microstepsAR);
                                    break;
                            }
                            statusCorrectedAR = correccAR;

                            #if DEBUG
                                Console.Write("Corregidos por anticipación... " + correccAR + " pasos\n");
                            #endif
                        }
                    }

                    if (endDEC == false)
                    {
                        writeCommand('a');
                        readASKResult(false);
                        setSourceDECMicrostep(getActualDECMicrostep());
                        switch (directionDEC)
                        {
                            case 'H':
                                setTargetDECMicrostep(getActualDECMicrostep() + microstepsDEC);
                                break;
                            case 'P':
                                setTargetDECMicrostep(getActualDECMicrostep() - microstepsDEC);
                                break;
                        }
                    }
                    int oldSpeedAR = 0;
                    int oldSpeedDEC = 0;

                    start = DateTime.Now;

                    while ((endAR == false || endDEC == false) && halt == false)
                    {
                        if (halt == false)
                        {
                            if (endAR == false)
                            {
                                if (directionAR == 'K' || directionAR == 'M')
                                {
                                    writeCommand('b');
                                    readASKResult(true);
                                    sourceAR = getActualARMicrostep();
                                    targetAR = getTargetARMicrostep();

                                    #if DEBUG
                                        Console.WriteLine("AR: " + sourceAR + "-->" + targetAR);
                                    #endif
                                    if ((directionAR == 'K' && (sourceAR >= targetAR)) || (directionAR == 'M' && (sourceAR <= targetAR)))
                                    {
                                        writeCommand(48);
                                        endAR = true;
                                    }
                                    else if (System.Math.Abs(targetAR - sourceAR) <= relu1 && oldSpeedAR != 21)
                                    {
                                        oldSpeedAR = 21;
                                        writeCommand(48);
                                        writeCommand(21);
                                        writeCommand(directionAR);
                                    }
                                    else if (System.Math.Abs(targetAR - sourceAR) <= relu2 && oldSpeedAR != 81)
                                    {
                                        oldSpeedAR = 81;
                                        writeCommand(48);
                                        writeCommand(81);
                                        writeCommand(directionAR);
                                    }
                                    else if (System.Math.Abs(targetAR - sourceAR) > relu2 && oldSpeedAR != 111)
                                    {
                                        oldSpeedAR = 111;
                                        writeCommand(48);
                                        writeCommand(111);
                                        writeCommand(directionAR);
                                    }
                                }
                            }
                            if (halt == false)
                            {
                                if (endDEC == false)
                                {
                                    if (directionDEC == 'H' || directionDEC == 'P')
                                    {
                                        writeCommand('a');
                                        readASKResult(false);
                                        sourceDEC = getActualDECMicrostep();
                                        targetDEC = getTargetDECMicrostep();

                                        #if DEBUG
                                            Console.WriteLine("DEC: " + sourceDEC + "-->" + targetDEC);
                                        #endif
                                        if ((directionDEC == 'H' && sourceDEC >= targetDEC) || (directionDEC == 'P' && sourceDEC <= targetDEC))
                                        {
                                            writeCommand('E');
                                            endDEC = true;
                                        }
                                        else if (System.Math.Abs(targetDEC - sourceDEC) <= relu1 && oldSpeedDEC != 22)
                                        {
                                            oldSpeedDEC = 22;
                                            writeCommand('E');
                                            writeCommand(22);
                                            writeCommand(directionDEC);
                                        }
                                        else if (System.Math.Abs(targetDEC - sourceDEC) <= relu2 && oldSpeedDEC != 82)
                                        {
                                            oldSpeedDEC = 82;
                                            writeCommand('E');
                                            writeCommand(82);
                                            writeCommand(directionDEC);
                                        }
                                        else if (System.Math.Abs(targetDEC - sourceDEC) > relu2 && oldSpeedDEC != 112)
                                        {
                                            oldSpeedDEC = 112;
                                            writeCommand('E');
                                            writeCommand(112);
                                            writeCommand(directionDEC);
                                        }
                                    }
                                }
                            }
                        }
                    }




                    finish = DateTime.Now;
                    System.TimeSpan totalSlewTime = finish - start;
                    slewTime = totalSlewTime.TotalSeconds;
                    writeCommand(48);
                    writeCommand(69);
                    halt = false;

                    // A correction move has no Dec direction and is not corrected again.
                    if (errorCorrectionType == (int)valuesErrorCorrectionType.Postcorrect && directionDEC != 0)
                    {
                        #if DEBUG
                            System.Console.Write("Postcorregir... " + desplazamientoAR(slewTime) + " pasos");  
                        #endif

                        // The correction runs in this thread, so the port has one writer and
                        // isSlewing stays set while it moves.
                        microstepsAR = desplazamientoAR(slewTime);
                        microstepsDEC = 0;
                        directionDEC = 0;
                        moveNMicrostep_Thread();
                    }

                statusSlewing = false;

                switch (g_ar)
                {
                    case 30:
                        writeCommand(81);
                        break;
                    case 1:
                        writeCommand(111);
                        break;
                    case 120:
                        writeCommand(21);
                        break;
                    default:
                        writeCommand(111);
                        break;
                }

                switch (g_dec)
                {
                    case 32:
                        writeCommand(82);
                        break;
                    case 2:
                        writeCommand(112);
                        break;
                    case 130:
                        writeCommand(22);
                        break;
                    default:
                        writeCommand(112);
                        break;
                }
                string finalStatus = "Target reached: \nR.A.: " + sourceAR + "-->" + targetAR + " Accuracy: " + (sourceAR - targetAR) + "\nDEC: " + sourceDEC + "-->" + targetDEC + " Accuracy: " + (sourceDEC - targetDEC);
                statusGeneral = finalStatus;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Comunication error. check DA1 connection and PC-GUIDE mode: " + ex.Message, "MisaLix DA1 Driver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }//end if port != null
            isSlewing = false;
    }

        //////////////////////
        /// DA-1 Calc Methods
        /////////////////////

        //Method: Degrees to micro-steps conversion
        public Int32 deg2Microsteps(double deg)
        {
            return (int)Math.Abs(4 * thooths * deg / 0.225);
        }

        //Method: Degrees from micro-steps conversion
        public double microsteps2deg(Int32 microsteps)
        {
            return microsteps * 0.225 / (4.0 * thooths);
        }

        //Method: R.A. conversion of microsteps to hours
        public double microsteps2hours(Int32 microsteps)
        {
            return 0;
        }

        //Method: R.A. conversion of time to microsteps. 
        public Int32 hours2microsteps(double hours)
        {
            return (int)Math.Abs(4 * thooths * hours * 15 / 0.225);
        }

        public double microsteps2time(Int32 microsteps, Int32 speed)
        {
            double time = 0;
            
            time = ((double)microsteps / hours2microsteps(speed));
            
            return time*3600;
        }

        public double ar2deg(double ar)
        {
            return ar * 15.0;
        }

        //Method: coordinates in coordinates conversion
        public double coordinates2decimal(double[] coordinates)
        {
            return coordinates[0] + (coordinates[1] / 60) + (coordinates[2] / 3600);
        }

        public double[] diffCoordinates(double[] source, double[] dest)
        {
            double[] result = new double[3];

            if (dest[2] < source[2])
            {
                dest[2] += 60;
                dest[1] -= 1;
            }
            if (dest[1] < source[1])
            {
                dest[1] += 60;
                dest[0] -= 1;
            }

            result[2] = dest[2] - source[2];
            result[1] = dest[1] - source[1];
            result[0] = dest[0] - source[0];

            return result;
        }

        public int desplazamientoAR(double time)
        {
            return hours2microsteps(time / 3600);
        }

       
       

        /// <summary>
        /// Percentage of tourn 
        /// </summary>
        public int getStatusMovement()
        {
            int microsTotal = this.microstepsAR + this.microstepsDEC;
            int microsUsed = Math.Abs(getSourceARMicrostep() - getActualARMicrostep()) + Math.Abs(getSourceDECMicrostep() - getActualDECMicrostep());

            if (microsTotal == 0)
                return 0;
              return (int)System.Math.Round(((double)microsUsed / microsTotal) * 100.0);
        }



        
    }
    
}
