10 '********************************************************
20 ' runlb.prg: the label program, made by Label Designer
30 ' from the printer program template (mainapp.prg)
40 '********************************************************
100 ON ERROR GOTO 60000
110 <FORMAT DATE$>
120 <FORMAT TIME$>
130 SETUP "FEEDADJ,STARTADJ,<startadj>"
140 SETUP "FEEDADJ,STOPADJ,<stopadj>"
150 SETUP "MEDIA,XSTART,<xstart>"
160 SETUP "MEDIA,CONTRAST,<contrast>"
170 QLabels% = <howmanylabels> : QSumlabels% = <howmanysumlabels>
180 QStableCount% = <stablecount> : QUnstableCount% = <unstablecount>
190 QStep% = 0 : QSumlb% = 0 : Ydata% = 0
200 QWeight$ = "0" : QPerPrice$ = "0" : QFastPrice$ = "0" : QProdRef$ = "" : QBatch% = 0
210 QPackDate$ = DATE$("F") : QPackDate2$ = DATE$
220 GOSUB 85000 : GOSUB 89920 : GOSUB 87000
230 GOSUB 70000
240 'Main loop: the weight arrives through ON COMSET
250 GOTO 250
1750 QCode$ = "" :
1770 QMinGrad$ = "0.040"
1780 QAuto% = 0
1790 QStableOnly% = 0
51100 'Print the selected label: label n is at line (n+1)*1000000
<enterSub>
51999 RETURN
60000 'Error handler
60010 PRINT "Error ";ERR;" in line ";ERL
60020 RESUME NEXT
63000 'cpsetpromo: stop, the printer is in program mode
63010 COMSET OFF 1 : COMSET OFF 2 : COMSET OFF 3
63020 PRINT "setpromo"
63030 END
64000 'cpresetnow: remove the program and restart
64010 KILL "AUTOEXEC.BAT"
64020 KILL "RUNLB.PRG"
64030 REBOOT
69990 'Receive buffer of the weight
<recbuffer>
80000 'Weight received: the label to print
80010 QStep% = VAL(MID$(INE$,1,2))
80020 IF QStep% >= QLabels% THEN QStep% = 0
80030 RETURN
82000 'Print the label
82010 IF QStableOnly% = 1 AND VAL(QWeight$) < VAL(QMinGrad$) THEN RETURN
82020 GOSUB 95000
82030 GOSUB 51100
82040 RETURN
84990 'Label names
<labelnames>
85999 RETURN
86990 'Data of each label
<datacatch>
87999 RETURN
89910 'Sum label names
<sumlabelnames>
89999 RETURN
95000 'barvalue: the price values of the barcodes
99640 'Select the sum label: sum label n follows the labels
<selectsumlabel>
99999 RETURN
